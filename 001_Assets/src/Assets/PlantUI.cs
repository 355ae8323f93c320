/*
 * Places a decorative plant in the tank from its saved Plant record, keeps that record in sync
 * with edits, and periodically spawns food from it. Start resolves the spawner data, restores
 * position, angle, flip and sprite, sizes the touch area and starts the food loop. Update clamps
 * the plant into a horizontal band and derives depth and view scale from its height. The drag,
 * flip, scale and rotate handlers write their changes back into Plant, so Plant must be assigned
 * before Start runs.
 */
using SYVIRIO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlantUI : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {

    [SerializeField]
    private SpriteRenderer m_plantSpriteRenderer;
    [SerializeField]
    private Plant m_plant;
    [SerializeField]
    private GameObject m_editMode;
    [SerializeField]
    private Image m_touchImage;
    [SerializeField]
    private GameObject m_view;
    [SerializeField]
    private OutlineOnOff m_fxOutline;
    [SerializeField]
    private PressEventMgr m_pressEventMgr;

    private RectTransform m_rectTransform;

    [SerializeField]
    private int m_minOrder = 3; // 꽃병보다 앞, 나보다 뒤에 있는 것들
    /// <summary>
    /// Start reads this from the renderer, and SetEditable restores it when editing ends, so order
    /// steps made with OnClickZOrder do not outlast edit mode.
    /// </summary>
    private int m_oriOrder = 3;

    /// <summary>
    /// Update clamps localPosition.y into [bottom, top], which is -550 to -350, and maps that range
    /// onto the view scale.
    /// </summary>
    private int top = -350;
    private int bottom = -550;

    private void Start()
    {
        // Plant must already be set, because its spawner id selects the sprite path, bloom time
        // and lab subject.
        RefPlantSpawner = GameMgr.Instance.RefPlantSpawners.Get(Plant.m_refPlantSpawnerId);

        transform.localPosition = Plant.m_pos;
        m_view.transform.localEulerAngles = new Vector3(0, 0, Plant.m_angle);
        m_plantSpriteRenderer.sprite = GameMgr.Instance.LoadPlantSpriteClip(RefPlantSpawner.spritePath);
        m_plantSpriteRenderer.flipX = Plant.m_flip;
        m_oriOrder = m_plantSpriteRenderer.sortingOrder;

        m_rectTransform = m_touchImage.GetComponent<RectTransform>();
        // The touch image takes the sprite's pixel size and is shifted down by half its height, so
        // its centre sits half a sprite below the plant origin.
        m_rectTransform.sizeDelta = new Vector2(m_plantSpriteRenderer.sprite.rect.width, m_plantSpriteRenderer.sprite.rect.height);
        m_rectTransform.localPosition = new Vector2(0, m_plantSpriteRenderer.sprite.rect.height / -2);

        GameMgr.Instance.TankUI.PlantLab.AddSubject(RefPlantSpawner.id); // 최초 1회 수집
        StartCoroutine(CoBloomFood());
    }

    private void Update()
    {
        // Depth is (y - H/2) / H for reference height H. For example, with H = 1000 and y = -350
        // this gives z = -0.85, so lower plants get a more negative z.
        float scaleRatio = -((GameMgr.GetCanvasReferenceSize().y / 2) - transform.localPosition.y) / GameMgr.GetCanvasReferenceSize().y;
        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Clamp(transform.localPosition.y, bottom, top), scaleRatio);
        // The lerp factor is (top - y) / 200, so y = -350 gives half scale and y = -550 gives full
        // scale, and plants lower in the band draw larger. The user scale is then added to x and y
        // only.
        m_view.transform.localScale = Vector3.Lerp(Vector3.one * 0.5f, Vector3.one, (top - transform.localPosition.y) / (top - bottom));
        m_view.transform.localScale += new Vector3(Plant.m_scale, Plant.m_scale);

        if (GameMgr.Instance.TankUI.CanEditDecoration)
        {
            // The clamped position is saved back to Plant only while decoration editing is
            // allowed.
            Plant.m_pos = transform.localPosition;
            m_touchImage.gameObject.SetActive(m_editMode.gameObject.activeSelf);
        }
        else
        {
            m_touchImage.gameObject.SetActive(false);
        }
    }

    public int SellCoin
    {
        get
        {
            return 1;
        }
    }
    
    private IEnumerator CoBloomFood()
    {
        while (true)
        {
            yield return new WaitForSeconds(RefPlantSpawner.flowerBloomingTime * (1 / GameMgr.Instance.TankUI.PlantLab.GetGenFoodTime(RefPlantSpawner.id)));

            // This holds the spawn while the game is paused, and time spent paused is not counted
            // toward the next wait.
            while (GameMgr.Instance.PauseAll)
            {
                yield return null;
            }

            // The food is parented to the plant, then paused and scaled to zero, so it starts
            // invisible and motionless.
            var food = GameMgr.Instance.TankUI.FoodEchoSystem.CreateFood(Vector3.zero, transform, 0, GameMgr.Instance.TankUI.FoodRecharger.XP, 10, false);
            food.Pause = true;
            food.transform.localScale = Vector3.zero;
        }
    }

    public Plant Plant { get { return m_plant; } set { m_plant = value; } }
    public RefPlantSpawner RefPlantSpawner
    {
        get;set;
    }
    public float Age { get { return m_plant.m_growth; } }
    public SpriteRenderer SpriteRenderer { get { return m_plantSpriteRenderer; } }

    public void OnDrag(PointerEventData data)
    {
        // Dragging outside edit mode releases the press instead of moving the plant.
        if (!m_editMode.gameObject.activeSelf)
        {
            m_pressEventMgr.OnUp();
            return;
        }

        Vector3 worldPos;
        // The pointer is projected onto the touch image's plane with the main camera. The
        // resulting world position moves the whole plant, and its local position is saved.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(m_rectTransform, data.position, Camera.main, out worldPos);
        transform.position = worldPos;

        Plant.m_pos = transform.localPosition;
    }

    public void SetEditable(bool b)
    {
        m_editMode.gameObject.SetActive(b);

        // Editing brings the plant forward: the outline is turned on, the plant becomes the last
        // sibling, and its sorting order is set to 10, the top of the range that OnClickZOrder
        // cycles through.
        if (b)
        {
            m_fxOutline.TurnOn(m_plantSpriteRenderer.gameObject);
            transform.SetAsLastSibling();
            m_plantSpriteRenderer.sortingOrder = 10;
        }
        else
        {
            m_plantSpriteRenderer.sortingOrder = m_oriOrder;
            m_fxOutline.TurnOff();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_pressEventMgr.OnDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_pressEventMgr.OnUp();
    }

    public void OnClickFlip()
    {
        m_plantSpriteRenderer.flipX = !m_plantSpriteRenderer.flipX;
        m_plant.m_flip = m_plantSpriteRenderer.flipX;
    }
    public void OnClickScaleDown()
    {
        Plant.m_scale -= 0.1f;
        // The scale moves in steps of 0.1 and is floored at 0.1, while OnClickScaleUp caps it at
        // 3.0.
        Plant.m_scale = Mathf.Max(0.1f, Plant.m_scale);
    }
    public void OnClickScaleUp()
    {
        Plant.m_scale += 0.1f;
        Plant.m_scale = Mathf.Min(3.0f, Plant.m_scale);
    }
    public void OnClickRotation()
    {
        // Each click adds 90 degrees, and the angle Unity reports back is stored in Plant, so four
        // clicks return the plant to where it started.
        m_view.transform.localEulerAngles = new Vector3(0, 0, m_view.transform.localEulerAngles.z + 90);
        Plant.m_angle = m_view.transform.localEulerAngles.z;
    }
    public void OnClickZOrder()
    {
        // The order cycles upward and wraps past 10 to m_minOrder. For example, 10 goes to 3 with
        // the default value. The new order is not stored in Plant.
        int nextOrder = m_plantSpriteRenderer.sortingOrder + 1;
        if (nextOrder > 10)
        {
            nextOrder = m_minOrder;
        }
        m_plantSpriteRenderer.sortingOrder = nextOrder;
    }
}
