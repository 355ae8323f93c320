/*
 * Holds game-wide settings and helpers reached through Singleton<GameMgr>.Instance: tuning
 * constants, canvas reference sizes, reference data tables, a shared pause counter, the current
 * menu, and loaders that turn sprite folders under Resources into SpriteClip arrays. The fish,
 * snail and crab loaders all go through LoadSpriteClip, which returns null for an empty folder.
 * Each public loader returns null, not an empty array, when nothing loaded, and the Load...Sprite
 * helpers take the CurSprite of the first clip. TankUI and LoadedHome are plain settable
 * properties, so code that reads TankUI through this singleton needs it assigned first.
 */
using System.Collections.Generic;
using SYVIRIO;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

public class GameMgr : Singleton<GameMgr>
{
    #region consts

    public const int FISH_INITIAL_COUNT = 3;

    /// <summary>
    /// Divisor in ConvertGridPosition; at 1 the grid conversion only truncates each coordinate to a
    /// whole number.
    /// </summary>
    public const int CELL_SIZE = 1;

    public const int MAIN_BAR_SIZE = 100;

    /// <summary>
    /// Highest fish growth level the loaders search. LoadAdultFishClips counts down from it, and
    /// level 0 loading stops below it.
    /// </summary>
    public const int MAX_FISH_SPRITE_CLIP_COUNT = 10;

    public const float FISH_SIZE_RANDOM_MIN = 0.8f;
    public const float FISH_SIZE_RANDOM_MAX = 1.2f;

    public const float FOOD_GEN_MAX_TIME = 60f;
    public const float OFFLINE_REWARD_TIME = 600f;

    public const int FOOD_LIMIT_MIN = 50;
    public const int FOOD_XP_MIN = 1;
    public const int FOOD_NUTRITIOUS_VALUE_MIN = 1;
    public const int FOOD_LAB_ID_FOR_XP = 1;
    public const int FOOD_LAB_ID_FOR_GEN_COUNT = 4;
    public const int FOOD_LAB_ID_FOR_MAX_LIMIT = 3;    
    public const int FOOD_LAB_ID_FOR_NUTRITIOUS_VALUE = 2;

    public const int ADD_TANK_COIN = 200000;
    public const int LEVELUP_TANK_COIN = 100;
    public const int TANK_LIMIT_MAX = 2;
    #endregion

    #region achievement
    public const int FISH_ADULT_ACHIEVEMENT_REWARD_COUNT = 5;
    public const int FISH_ADULT_ACHIEVEMENT_TO_COLLECT_COUNT = 1;

    public const int FISH_SWEETHEART_ACHIEVEMENT_REWARD_COUNT = 30;
    public const int FISH_SWEETHEART_ACHIEVEMENT_TO_COLLECT_COUNT = 10;

    public const int FISH_HATCHING_EGG_ACHIEVEMENT_REWARD_COUNT = 100;
    public const int FISH_HATCHING_EGG_ACHIEVEMENT_TO_COLLECT_COUNT = 10;

    public const int FISH_BIGSIZE_ACHIEVEMENT_REWARD_COUNT = 100;
    public const int FISH_BIGSIZE_ACHIEVEMENT_TO_COLLECT_COUNT = 1;

    public const int FISH_GENERATION_ACHIEVEMENT_REWARD_COUNT = 100;
    public const int FISH_GENERATION_ACHIEVEMENT_TO_COLLECT_COUNT = 1;

    #endregion


    /// <summary>
    /// Static but not readonly, so any code can reassign this shared value.
    /// </summary>
    static public Vector3 CAMERA_VIEW = new Vector3(0, 0, 10f);
    /// <summary>
    /// Portrait and landscape reference sizes; GetCanvasReferenceSize picks one from the current
    /// screen shape, and ConvertGridPosition clamps to half of it on each side.
    /// </summary>
    public static Vector2 CanvasReferenceSizePort = new Vector2(720f, 1280f);
    public static Vector2 CanvasReferenceSizeLand = new Vector2(1280f, 720f);
    #region properties
    MenuType m_menuType = MenuType.Void;
    /// <summary>
    /// Starts as Void; the setter stores any value as given, with no checks or notifications.
    /// </summary>
    public MenuType GameMenuType
    {
        get
        {
            return m_menuType;
        }

        set
        {
            m_menuType = value;
        }
    }
    #endregion

    #region fields
    public MultiLang MultiLang = new MultiLang();

    public List<System.Action> BackSpaceFunctors = new List<System.Action>();
    #endregion

    #region public interface
    /// <summary>
    /// Divides x and y by CELL_SIZE, truncates toward zero with the int cast, and clamps to plus or
    /// minus half the canvas reference size; z is always dropped to 0. Example in portrait
    /// (720x1280): (400.7, -10.2, 5) gives x 400 clamped to 360, y -10, result (360, -10, 0).
    /// </summary>
    public Vector3 ConvertGridPosition(Vector3 pos)
    {
        var canvasReferenceSize = GetCanvasReferenceSize();
        var x = Mathf.Clamp((int)(pos.x / CELL_SIZE), canvasReferenceSize.x / -2 , canvasReferenceSize.x / 2);
        var y = Mathf.Clamp((int)(pos.y / CELL_SIZE), canvasReferenceSize.y / -2, canvasReferenceSize.y / 2);

        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// A square screen has equal sides, so it fails the width &gt; height test and gets the
    /// portrait size.
    /// </summary>
    public static Vector2 GetCanvasReferenceSize()
    {
        if (Screen.width > Screen.height)
        {
            return CanvasReferenceSizeLand;
        }

        return CanvasReferenceSizePort;
    }

    public TankUI TankUI { get; set; }
    public Home LoadedHome { get; set; }

    #region ref tables
    /// <summary>
    /// Each table is built from a path under Resources. The three mall tables share the
    /// RefInternetMall row type and differ only by path.
    /// </summary>
    public RefTable<RefFishSpawner> RefFishSpawners = new RefTable<RefFishSpawner>("RefData/RefFishSpawner");
    public RefTable<RefSnailSpawner> RefSnailSpawners = new RefTable<RefSnailSpawner>("RefData/RefSnailSpawner");
    public RefTable<RefCrabSpawner> RefCrabSpawners = new RefTable<RefCrabSpawner>("RefData/RefCrabSpawner");


    public RefTable<RefInternetMall> RefFishMall = new RefTable<RefInternetMall>("RefData/RefFishMall");
    public RefTable<RefInternetMall> RefBlackMall = new RefTable<RefInternetMall>("RefData/RefBlackMall");
    public RefTable<RefInternetMall> RefParcelMall = new RefTable<RefInternetMall>("RefData/RefParcelMall");

    public RefTable<RefCashShop> RefCashShop = new RefTable<RefCashShop>("RefData/RefCashShop");

    public RefTable<RefPlantSpawner> RefPlantSpawners = new RefTable<RefPlantSpawner>("RefData/RefPlantSpawner");

    public RefTable<RefFoodLab> RefFoodLab = new RefTable<RefFoodLab>("RefData/RefFoodLab");
    #endregion

    /// <summary>
    /// Nesting counter behind PauseAll rather than a flag, so overlapping pausers don't unpause
    /// each other.
    /// </summary>
    int pauseAll = 0;
    /// <summary>
    /// Setting true increments and setting false decrements; the game counts as paused while the
    /// count is above zero. Example: two menus set true (2), one sets false (1), still paused until
    /// the second sets false. Every true therefore needs exactly one matching false.
    /// </summary>
    public bool PauseAll
    {
        get
        {
            return pauseAll > 0;
        }
        set
        {
            if(value == true)
            {
                pauseAll++;
            }
            else
            {
                pauseAll--;
            }
        }
    }
    #endregion

    #region private method
    /// <summary>
    /// Loads every sprite in the folder "Sprites/" + spritePath and wraps them in one clip named
    /// clipName; returns null when the folder yields no sprites, which callers use as "this level
    /// or part doesn't exist".
    /// </summary>
    SpriteClip LoadSpriteClip(string spritePath, string clipName)
    {
        var sprites = Resources.LoadAll<Sprite>("Sprites/" + spritePath);
        if(sprites.Length == 0)
        {
            return null;
        }
        return new SpriteClip(clipName, sprites, 0);
    }

    public Sprite LoadPlantSpriteClip(string spritePath)
    {
        return Resources.Load<Sprite>("Sprites/plant/" + spritePath);            
    }

    /// <summary>
    /// Tries levels from MAX_FISH_SPRITE_CLIP_COUNT down to 1 and returns the clips of the highest
    /// level that has sprites. Example: folders 1 to 4 exist, so levels 10 to 5 return null and
    /// level 4 is returned. Returns null if no level folder exists.
    /// </summary>
    public SpriteClip[] LoadAdultFishClips(RefFishSpawner refFishSpawner)
    {
        for (int i = MAX_FISH_SPRITE_CLIP_COUNT; i >= 1; i--)
        {
            var fishSpriteClip = LoadFishSpriteClips(refFishSpawner.spritePath, i);

            if (fishSpriteClip != null)
            {                
                return fishSpriteClip;
            }
        }
        return null;
    }

    /// <summary>
    /// Same highest-level search as LoadAdultFishClips, but returns only the CurSprite of that
    /// level's single clip.
    /// </summary>
    public Sprite LoadAdultFishSprite(RefFishSpawner refFishSpawner)
    {
        for (int i = MAX_FISH_SPRITE_CLIP_COUNT; i >= 1; i--)
        {
            var fishSpriteClip = LoadFishSpriteClips(refFishSpawner.spritePath, i);

            if (fishSpriteClip != null)
            {
                return fishSpriteClip[0].CurSprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Level 0 builds the full set: the shared small fry clip as "idle0" at index 0, then "idle1",
    /// "idle2" and so on from the fish's numbered folders, stopping at the first missing folder or
    /// at level 9. Example: folders 1, 2 and 3 exist, giving [idle0, idle1, idle2, idle3]. Any
    /// other level returns just that level's clip, or null if its folder is empty.
    /// </summary>
    public SpriteClip[] LoadFishSpriteClips(string spritePath, int level)
    {
        List<SpriteClip> spriteClips = new List<SpriteClip>();

        if(level == 0)
        {
            SpriteClip spriteClip = LoadSpriteClip("fish/small fry", "idle0");
            spriteClips.Add(spriteClip);            

            for (int i = 1; i < MAX_FISH_SPRITE_CLIP_COUNT; i++)
            {
                var spriteClipAdd = LoadSpriteClip("fish/" + spritePath + "/" + (i), "idle" + i);
                if(spriteClipAdd == null)
                {
                    // Stops at the first gap, so a later level past a missing folder is never
                    // loaded.
                    break;
                }
                spriteClips.Add(spriteClipAdd);
            }
        }
        else
        {
            var spriteClip = LoadSpriteClip("fish/" + spritePath + "/" + (level), "idle" + level);
            if(spriteClip != null)
            {
                spriteClips.Add(spriteClip);
            }            
        }              
      
        if (spriteClips.Count > 0)
        {
            SpriteClip[] clips = new SpriteClip[spriteClips.Count];
            spriteClips.CopyTo(clips);
            return clips;
        }

        return null;
    }

    public Sprite LoadSnailSprite(RefSnailSpawner refSnailSpawner)
    {
        var snailSpriteClip = LoadSnailSpriteClips(refSnailSpawner.spritePath);

        if (snailSpriteClip != null)
        {
            return snailSpriteClip[0].CurSprite;
        }

        return null;
    }

    /// <summary>
    /// Snails have one clip, "idle", loaded straight from "snail/&lt;spritePath&gt;"; returns a
    /// one-element array or null.
    /// </summary>
    public SpriteClip[] LoadSnailSpriteClips(string spritePath)
    {
        List<SpriteClip> spriteClips = new List<SpriteClip>();

        {
            SpriteClip spriteClip = LoadSpriteClip("snail/" + spritePath, "idle");
            if (spriteClip != null)
            {
                spriteClips.Add(spriteClip);
            }
        }

       
        if (spriteClips.Count > 0)
        {
            SpriteClip[] clips = new SpriteClip[spriteClips.Count];
            spriteClips.CopyTo(clips);
            return clips;
        }

        return null;
    }


    public Sprite LoadCrabSprite(RefCrabSpawner refCrabSpawner)
    {
        var crabSpriteClip = LoadCrabSpriteClips(refCrabSpawner.spritePath);

        if (crabSpriteClip != null)
        {
            return crabSpriteClip[0].CurSprite;
        }

        return null;
    }

    /// <summary>
    /// Crabs use "idle" and "gen" subfolders. A missing part is skipped rather than added as null,
    /// so if idle is missing, gen moves to index 0 and LoadCrabSprite shows gen's sprite.
    /// </summary>
    public SpriteClip[] LoadCrabSpriteClips(string spritePath)
    {
        List<SpriteClip> spriteClips = new List<SpriteClip>();

        {
            SpriteClip spriteClip = LoadSpriteClip("crab/" + spritePath + "/idle", "idle");
            if (spriteClip != null)
            {
                spriteClips.Add(spriteClip);
            }
        }

        {
            SpriteClip spriteClip = LoadSpriteClip("crab/" + spritePath + "/gen", "gen");
            if (spriteClip != null)
            {
                spriteClips.Add(spriteClip);
            }
        }

        if (spriteClips.Count > 0)
        {
            SpriteClip[] clips = new SpriteClip[spriteClips.Count];
            spriteClips.CopyTo(clips);
            return clips;
        }

        return null;
    }

    #endregion

    #region enums
    public enum MenuType
    {
        Void,
        Food,
        FishLab,
        Shop,
        CashShop,
        FactoryFood,
    }

    public enum Gender
    {
        Male,
        Female
    }

    public enum FishType
    {
        Guppy,
        Angel,
        SwordTail,
        Calvus,
        Arowana,
        FlowerHorn,
        Discus,
        Monodactylus,
        Golden_ArcherFish,
        Ramirezi,
        Balloon_Molly,
        Piranha,
        Asia_Arowana,
        Geophagus_Heckelii,
        Mermaid,
        Axolotl,
        Betta,
        SilverShark,
        BananaCichlid,
        FrenchAngel_SaltWater,
        Shark,
        Snail,
        Coelacanth,
        Chelonia_Mydas,

        /// <summary>
        /// Not a fish: it takes the next value after the last type, so it equals the number of
        /// types (24). New types must go above it to keep that true.
        /// </summary>
        Count,

    }

    public enum FishState
    {
        Nothing,
        Sick,
    }

    public enum AchievementConditionType
    {
        CollectFish,
        Coin,
        Heart,
        BreederFame,
        
    }

    public enum AchievementRewardType
    {
        Fish,
        Decoration,
        Food,
        Coin,
        BreederFame,
        Snail,
        Crab,
    }

    public enum ItemBoxType
    {
        Food,
        Gold,
        Heart,        
            
        AdultFish,
        SweetHeartFish,
        EggFish,
        BreederFame,

    }

    public enum MallType
    {
        FishMall,
        ParcelMall,
        BlackMall,
    }
    #endregion

    #region jc planet
    public bool BUILD_FOR_FENVOVO { get; set; }

    public bool IsGuestMode { get; set; }
    #endregion
}
