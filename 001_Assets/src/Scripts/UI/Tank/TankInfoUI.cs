/*
 * Shows the tanks in the home one at a time and lets the player buy a new tank, level up the shown
 * one, or make it the current tank. Each tank's fish are listed by species with female and male
 * counts, and its plants by type with counts, in a scroll list next to its limits and the gold and
 * heart cost gauges. OnEnable finds the current tank's index, records its id and level, pauses the
 * game and registers the back key; OnDisable undoes these, saves, and turns decorations back on if
 * that same tank gained a level. The arrow and add buttons move m_tankIdx, which select and
 * level-up read, and each handler rebuilds the view through ShowInfo.
 */
using SYVIRIO;
using UnityEngine;
using UnityEngine.UI;

public class TankInfoUI : MonoBehaviour
{
    [SerializeField]
    private GameObject m_prefabTankFishInfoContents = null;
    [SerializeField]
    private GameObject m_prefabTankDecorationInfoContents = null;
    [SerializeField]
    private Button m_leftButton = null;
    [SerializeField]
    private Button m_rightButton = null;
    [SerializeField]
    private ScrollContents m_scrollContents = null;
    [SerializeField]
    private BoxWindowUI m_boxWindow = null;
    [SerializeField]
    private TankLevelUpBoxWindowUI m_tankLevelUpBoxWindow = null;
    [SerializeField]
    private Image m_image = null;
    [SerializeField]
    private Text m_nameText = null;
    [SerializeField]
    private Text m_fishLimitText = null;
    [SerializeField]
    private Text m_decorationLimitText = null;
    [SerializeField]
    private Text m_bigFoodText = null;
    [SerializeField]
    private Button m_addTankButton = null;
    [SerializeField]
    private Button m_levelupTankButton = null;
    [SerializeField]
    private GuageBar m_addTankCostGuageBar = null;
    [SerializeField]
    private GuageBar m_levelupCostGuageBar = null;
    [SerializeField]
    private FishInfoUI m_fishInfoUI = null;
    [SerializeField]
    private Text m_pageText = null;
    [SerializeField]
    private Text m_selectText = null;

    /// <summary>
    /// Index into Home.Tanks of the tank on display. The arrows wrap it at both ends.
    /// </summary>
    private int m_tankIdx = 0;

    /// <summary>
    /// Id and level of the current tank, recorded in OnEnable and compared in OnDisable to detect a
    /// level-up of that tank.
    /// </summary>
    private int m_backupTankId = 0;
    private int m_backupTankLevel = 0;

    /// <summary>
    /// The text set on each label in the editor is used as the MultiLang key and replaced by its
    /// translation. Awake runs once per object, so each label is translated only once; running this
    /// again would pass the translated text as the key.
    /// </summary>
    void Awake()
    {
        m_selectText.text = GameMgr.Instance.MultiLang.GetString( m_selectText.text );
        m_addTankButton.transform.Find( "NameText" ).GetComponent<Text>().text = GameMgr.Instance.MultiLang.GetString( m_addTankButton.transform.Find( "NameText" ).GetComponent<Text>().text );
        m_levelupTankButton.transform.Find( "NameText" ).GetComponent<Text>().text = GameMgr.Instance.MultiLang.GetString( m_levelupTankButton.transform.Find( "NameText" ).GetComponent<Text>().text );
    }
    
    void OnEnable()
    {
        // Makes the back key close this panel. OnDisable removes the same delegate, so the two
        // calls stay paired.
        GameMgr.Instance.BackSpaceFunctors.Add( OnCloseClick );
        
        // Finds the current tank by reference. If no entry matches, m_tankIdx keeps its earlier
        // value.
        for(int i = 0; i < GameMgr.Instance.TankUI.Home.Tanks.Count; i++ )
        {
            if( GameMgr.Instance.TankUI.Home.Tanks[i] == GameMgr.Instance.TankUI.Tank )
            {
                m_tankIdx = i;
                break;
            }
        }

        m_backupTankId = GameMgr.Instance.TankUI.Tank.Id;
        m_backupTankLevel = GameMgr.Instance.TankUI.Tank.Level;

        ShowInfo( GameMgr.Instance.TankUI.Tank );
        // The game stays paused while the panel is open. OnDisable clears the flag.
        GameMgr.Instance.PauseAll = true;
    }

    void OnDisable()
    {
        GameMgr.Instance.BackSpaceFunctors.Remove( OnCloseClick );
        
        GameMgr.Instance.PauseAll = false;
        // The save callback is empty, so the save result is ignored here.
        GameMgr.Instance.TankUI.Save( b => { } );

        // Example: the panel opens on tank id 0 at level 2, the player levels it to 3, then closes
        // without selecting another tank, so decorations are re-enabled. After OnClickSelect
        // switches to a different tank, the id check fails and this step is skipped.
        if( m_backupTankId == GameMgr.Instance.TankUI.Tank.Id && m_backupTankLevel < GameMgr.Instance.TankUI.Tank.Level )
        {
            GameMgr.Instance.TankUI.EnableTankDecos( true );
        }
    }

    public void OnCloseClick()
    {
        // Deactivating the object runs OnDisable, which does all the cleanup. OnClickSelect closes
        // the panel through this method as well.
        gameObject.SetActive( false );
    }

    public void OnBoxWindowCloseClick()
    {
        // Hides only the level-up popup. The info panel stays open.
        m_tankLevelUpBoxWindow.gameObject.SetActive( false );
    }

    public void OnRightClick()
    {
        // Wraps forward. With 3 tanks, index 2 becomes 0 and the page reads "1/3".
        if( m_tankIdx + 1 < GameMgr.Instance.TankUI.Home.Tanks.Count )
        {
            m_tankIdx++;
        }
        else
        {
            m_tankIdx = 0;
        }

        ShowInfo( GameMgr.Instance.TankUI.Home.Tanks[m_tankIdx] );
        m_pageText.text = string.Format( "{0}/{1}", m_tankIdx + 1, GameMgr.Instance.TankUI.Home.Tanks.Count );
    }

    public void OnLeftClick()
    {
        // Wraps backward. With 3 tanks, index 0 becomes 2 and the page reads "3/3".
        if( m_tankIdx > 0 )
        {
            m_tankIdx--;
        }
        else
        {
            m_tankIdx = GameMgr.Instance.TankUI.Home.Tanks.Count - 1;
        }

        ShowInfo( GameMgr.Instance.TankUI.Home.Tanks[m_tankIdx] );
        m_pageText.text = string.Format( "{0}/{1}", m_tankIdx + 1, GameMgr.Instance.TankUI.Home.Tanks.Count );
    }

    private void ClearInfo()
    {
        m_scrollContents.Clear();

        m_nameText.text = "---";
        m_fishLimitText.text = string.Empty;
        m_decorationLimitText.text = string.Empty;
        m_bigFoodText.text = string.Empty;
        m_pageText.text = string.Format( "0/0" );
        m_image.sprite = null;
        
        m_addTankButton.interactable = false;
        m_levelupTankButton.interactable = false;
    }

	/// <summary>
	/// Groups fish by spawner id and adds one scroll row per species. The SortedDictionary makes
	/// the rows appear in ascending spawner-id order. Example: two female fish and one male fish
	/// from spawner 5 give a single row with counts 2 and 1.
	/// </summary>
	private void LoadFishContents( Tank tank )
	{
        System.Collections.Generic.SortedDictionary<int, GenderCount> fishCountTable = new System.Collections.Generic.SortedDictionary<int, GenderCount>();
        
        foreach( var fish in tank.Fishes )
        {
            // A row is created for every spawner id found, even when its fish are neither Female
            // nor Male and leave both counts at zero.
            if( !fishCountTable.ContainsKey( fish.m_refFishSpawnerId ) )
            {
                fishCountTable.Add( fish.m_refFishSpawnerId, new GenderCount() );
            }
            
            if( fish.m_gender == GameMgr.Gender.Female )
            {
                fishCountTable[fish.m_refFishSpawnerId].femaleCount++;
            }
            else if( fish.m_gender == GameMgr.Gender.Male )
            {
                fishCountTable[fish.m_refFishSpawnerId].maleCount++;
            }
        }
        
        foreach( var kv in fishCountTable )
        {
            var content = GameObject.Instantiate( m_prefabTankFishInfoContents );
            var component = content.GetComponent<TankFishInfoContentsUI>();
            
            // The row goes into the scroll list before its contents are filled in.
            m_scrollContents.Add( content );
            
            var refFishSpawner = GameMgr.Instance.RefFishSpawners.Get( kv.Key );
            
            component.SetContents( refFishSpawner, kv.Value.femaleCount, kv.Value.maleCount );
        }
    }
	
    /// <summary>
    /// Counts plants per plant spawner id, starting at 1 on the first sighting. A plain Dictionary
    /// is used, so the row order is not sorted by id.
    /// </summary>
    private void LoadDecorationContents( Tank tank )
    {
        System.Collections.Generic.Dictionary<int, int> plantCountTable = new System.Collections.Generic.Dictionary<int, int>();
        
        foreach( var plant in tank.Plants )
        {
            if( !plantCountTable.ContainsKey( plant.m_refPlantSpawnerId ) )
            {
                plantCountTable.Add( plant.m_refPlantSpawnerId, 1 );
            }
            else
            {
                plantCountTable[plant.m_refPlantSpawnerId]++;
            }
        }
        
        foreach( var kv in plantCountTable )
        {
            var content = GameObject.Instantiate( m_prefabTankDecorationInfoContents );
            var component = content.GetComponent<TankDecorationInfoContentsUI>();
            
            m_scrollContents.Add( content );
            
            var refPlantSpawner = GameMgr.Instance.RefPlantSpawners.Get( kv.Key );
            
            // Each row gets the sprite loaded from the plant spawner's sprite path, plus the count
            // of that plant type.
            component.SetContents( GameMgr.Instance.LoadPlantSpriteClip( refPlantSpawner.spritePath ), kv.Value );
        }
    }
    
    /// <summary>
    /// Rebuilds the whole panel for one tank. The scroll list is cleared first so rows don't pile
    /// up between pages. The name shows Id + 1, so tank 0 reads "1". The fish and food figures come
    /// from the tank's level; the decoration figure pairs the count for its level with the limit
    /// for its id.
    /// </summary>
    private void ShowInfo( Tank tank )
    {
        m_scrollContents.Clear();
        
        LoadFishContents( tank );
        LoadDecorationContents( tank );
        
        m_nameText.text = string.Format( "{0}", tank.Id + 1 );
        m_fishLimitText.text = string.Format( "{0}/{1}", tank.Fishes.Count, GameMgr.Instance.TankUI.FishLimit2( tank.Level ) );
        m_decorationLimitText.text = string.Format( "{0}/{1}", GameMgr.Instance.TankUI.DecorationCount2( tank.Level ), GameMgr.Instance.TankUI.DecorationLimit2( tank.Id ) );
        m_bigFoodText.text = string.Format( "{0}~{1}", GameMgr.Instance.TankUI.GiftFoodMin2( tank.Level ), GameMgr.Instance.TankUI.GiftFoodMax2( tank.Level ) );

        // Both gauges use a range of 0 to 1 and take the ratio of current funds to cost. The label
        // beside each shows both amounts with numeric units.
        m_addTankCostGuageBar.MaxValue = 1.0f;
        m_addTankCostGuageBar.Value = BigInteger.Ratio( GameMgr.Instance.TankUI.Gold, GameMgr.Instance.TankUI.CoinToAddTank );
        m_addTankCostGuageBar.Lable = string.Format( "{0}/{1}", GameMgr.Instance.TankUI.Gold.WithNumericUnit(), ( (BigInteger)GameMgr.Instance.TankUI.CoinToAddTank ).WithNumericUnit() );

        m_levelupCostGuageBar.MaxValue = 1.0f;
        m_levelupCostGuageBar.Value = BigInteger.Ratio( GameMgr.Instance.TankUI.HeartXP, GameMgr.Instance.TankUI.HeartToLevelUpTank( tank ) );
        m_levelupCostGuageBar.Lable = string.Format( "{0}/{1}", GameMgr.Instance.TankUI.HeartXP.WithNumericUnit(), GameMgr.Instance.TankUI.HeartToLevelUpTank( tank ).WithNumericUnit() );

        m_addTankButton.interactable = GameMgr.Instance.TankUI.CanAddTank;
        m_levelupTankButton.interactable = GameMgr.Instance.TankUI.CanLevelUpTank( tank );

        // The arrows appear only when there is more than one tank to page through.
        m_leftButton.gameObject.SetActive( GameMgr.Instance.TankUI.Home.Tanks.Count > 1 );
        m_rightButton.gameObject.SetActive( GameMgr.Instance.TankUI.Home.Tanks.Count > 1 );
        
        // The add button is hidden once the home holds TANK_LIMIT_MAX tanks.
        m_addTankButton.gameObject.SetActive( GameMgr.Instance.TankUI.Home.Tanks.Count < GameMgr.TANK_LIMIT_MAX );
    }

    public void OnClickAddTank()
    {
        // Gold is spent only when CanAddTank allows it. Otherwise the method returns without
        // changing anything.
        if( GameMgr.Instance.TankUI.CanAddTank )
        {
            GameMgr.Instance.TankUI.Gold -= GameMgr.Instance.TankUI.CoinToAddTank;
        }
        else
        {
            return;
        }

        m_tankIdx++;

        // The new tank's id is the tank count before Add. With 2 tanks, the new one gets id 2 and
        // sits at index 2.
        Tank tank = new Tank( GameMgr.Instance.TankUI.Home.Tanks.Count );
        GameMgr.Instance.TankUI.Home.Tanks.Add( tank );

        ShowInfo( tank );
        m_pageText.text = string.Format( "{0}/{1}", m_tankIdx + 1, GameMgr.Instance.TankUI.Home.Tanks.Count );

        // Shows a confirmation box with localized string 65.
        m_boxWindow.Text = GameMgr.Instance.MultiLang.GetString( 65 );
        m_boxWindow.gameObject.SetActive( true );
    }

    public void OnClickSelect()
    {
        // Makes the displayed tank the current one, then closes the panel.
        GameMgr.Instance.TankUI.SetTank( GameMgr.Instance.TankUI.Home.Tanks[m_tankIdx] );
        OnCloseClick();
    }

    public void OnClickLevelUp()
    {
        Tank tank = GameMgr.Instance.TankUI.Home.Tanks[m_tankIdx];

        // The cost is read before the level changes, so it is the price of leaving the current
        // level.
        BigInteger cost = GameMgr.Instance.TankUI.HeartToLevelUpTank( tank );

        if( GameMgr.Instance.TankUI.CanLevelUpTank( tank ) )
        {
            // Hearts are spent by passing the negated cost to IncHeartXP.
            GameMgr.Instance.TankUI.IncHeartXP( -cost, true );
        }
        else
        {
            return;
        }

        int beforeLevel = tank.Level;
        int afterLevel = beforeLevel + 1;

        // The popup title uses string 44 with the new level in red rich text.
        m_tankLevelUpBoxWindow.LevelText = string.Format( "{0}<color=red> {1}</color>", GameMgr.Instance.MultiLang.GetString( 44 ), afterLevel );

        int beforeFishLimit = GameMgr.Instance.TankUI.FishLimit2( beforeLevel );
        int afterFishLimit = GameMgr.Instance.TankUI.FishLimit2( afterLevel );

        // Values that change are wrapped in red color tags. Example: a fish limit going from 10 to
        // 12 shows "10-><color=red>12</color>", while 10 to 10 stays plain.
        if( beforeFishLimit == afterFishLimit )
        {
            m_tankLevelUpBoxWindow.FishLimitText = string.Format( "{0}->{1}", beforeFishLimit, afterFishLimit );
        }
        else
        {
            m_tankLevelUpBoxWindow.FishLimitText = string.Format( "{0}-><color=red>{1}</color>", beforeFishLimit, afterFishLimit );
        }

        int beforeDecorationCount = GameMgr.Instance.TankUI.DecorationCount2( beforeLevel );
        int afterDecorationCount = GameMgr.Instance.TankUI.DecorationCount2( afterLevel );

        if( beforeDecorationCount == afterDecorationCount )
        {
            m_tankLevelUpBoxWindow.DecoLimitText = string.Format( "{0}->{1}", beforeDecorationCount, afterDecorationCount );
        }
        else
        {
            m_tankLevelUpBoxWindow.DecoLimitText = string.Format( "{0}-><color=red>{1}</color>", beforeDecorationCount, afterDecorationCount );
        }

        int befireFoodGiftMin = GameMgr.Instance.TankUI.GiftFoodMin2( beforeLevel );
        int befireFoodGiftMax = GameMgr.Instance.TankUI.GiftFoodMax2( beforeLevel );

        int afterFoodGiftMin = GameMgr.Instance.TankUI.GiftFoodMin2( afterLevel );
        int afterFoodGiftMax = GameMgr.Instance.TankUI.GiftFoodMax2( afterLevel );

        // The food range is highlighted if either its minimum or its maximum changes.
        if( befireFoodGiftMin == afterFoodGiftMin && befireFoodGiftMax == afterFoodGiftMax )
        {
            m_tankLevelUpBoxWindow.BigFoodText = string.Format( "{0}~{1}->{2}~{3}", befireFoodGiftMin, befireFoodGiftMax, afterFoodGiftMin, afterFoodGiftMax );
        }
        else
        {
            m_tankLevelUpBoxWindow.BigFoodText = string.Format( "{0}~{1}-><color=red>{2}~{3}</color>", befireFoodGiftMin, befireFoodGiftMax, afterFoodGiftMin, afterFoodGiftMax );
        }

        m_tankLevelUpBoxWindow.Text = GameMgr.Instance.MultiLang.GetString( 41 );
        m_tankLevelUpBoxWindow.gameObject.SetActive( true );

        // The level is applied only after all the before and after texts are built from
        // beforeLevel. ShowInfo then shows the new limits and the next level-up cost.
        tank.Level = afterLevel;
        ShowInfo( tank );
    }

    /// <summary>
    /// A mutable class lets the fish table's values be incremented in place through the indexer. A
    /// struct returned by the indexer could not be modified that way.
    /// </summary>
    private class GenderCount
    {
        public int femaleCount = 0;
        public int maleCount = 0;
    }

    private void OnFishInfo( RefFishSpawner refFishSpawner )
    {
        // Scans TankUI.Fishes rather than the displayed tank and opens the info panel for the
        // first fish from the given spawner. Nothing opens when no fish matches.
        foreach( var fish in GameMgr.Instance.TankUI.Fishes )
        {
            if( fish.RefFishSpawner.id == refFishSpawner.id )
            {
                m_fishInfoUI.ShowFishInfo( fish );
                break;
            }
        }
    }
}
