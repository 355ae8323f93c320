/*
 * Builds a pixel-block transition between two images. PreProcess cuts the old texture into square
 * blocks and keeps only the blocks that differ from the new image, each with the new image's
 * pixels and a local position. StartChange spawns one dot per kept block and flies it from the
 * container origin to its place. It then waits for every dot to arrive and for CanFinish to be set
 * from outside, and destroys the dots. PreProcess clears CanFinish, so it must run before
 * StartChange, and CanFinish must be set to true afterward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundChanger : MonoBehaviour
{
    [SerializeField] private GameObject m_prefabImageDot;
    [SerializeField] private Transform m_container;
    /// <summary>
    /// Scales how quickly dots close in on their target in CoMoveDot.
    /// </summary>
    [SerializeField] private float m_timeDelta = 0.1f;
    [SerializeField] private int m_dotSizeMin = 20;
    [SerializeField] private int m_dotSizeMax = 100;

    public class Desc
    {
        public Vector2 pos;
        public Vector2 scale;
        public Texture2D tex2d;
        public Desc(Vector2 pos, Vector2 scale, Texture2D tex2d)
        {
            this.pos = pos;
            this.scale = scale;
            this.tex2d = tex2d;
        }
    };

    /// <summary>
    /// Runs for about one second of frames. Each frame moves the dot by the fraction elapsed ×
    /// m_timeDelta of its remaining distance, so with 0.1 that fraction rises from near 0 to about
    /// 0.1 before onFinish fires.
    /// </summary>
    IEnumerator CoMoveDot(GameObject obj, Vector2 dest, Action onFinish)
    {
        float elapsed = 0f;
        while(elapsed < 1f)
        {
            elapsed += Time.deltaTime;
            obj.transform.localPosition = Vector2.Lerp(obj.transform.localPosition, dest, elapsed * m_timeDelta);
            yield return null;
        }
        onFinish();
    }
    
    IEnumerator CoChange(Image prevImage, Image nextImage, List<Desc> descs)
    {
        List<GameObject> objs = new List<GameObject>();
        var finishCount = 0;
        foreach (var entry in descs)
        {
            var obj = Instantiate(m_prefabImageDot);
            obj.transform.SetParent(m_container);
            obj.transform.localPosition = Vector2.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<Image>().sprite = Sprite.Create(entry.tex2d, new Rect(0, 0, entry.tex2d.width, entry.tex2d.height), new Vector2(0.5f, 0.5f));
            var sizeDelta = new Vector2(entry.tex2d.width * entry.scale.x, entry.tex2d.height * entry.scale.y);
            obj.GetComponent<RectTransform>().sizeDelta = sizeDelta;

            objs.Add(obj);

            // The target adds half the dot size to the block's stored position, which places the
            // dot's center there. The callback counts arrivals for the wait below.
            StartCoroutine(CoMoveDot(obj, new Vector2(entry.pos.x + sizeDelta.x / 2, entry.pos.y + sizeDelta.y / 2), () => {
                finishCount++;
            }));
            // Only one dot is created per frame.
            yield return null;
        }

        while(finishCount < descs.Count)
        {
            yield return null;
        }

        while(!CanFinish)
        {
            yield return null;
        }

        // Each dot owns its generated texture and sprite, so all three are destroyed together, one
        // dot per frame.
        while (objs.Count > 0)
        {
            var chdObj = objs[0];
            DestroyImmediate(chdObj.GetComponent<Image>().sprite.texture);
            DestroyImmediate(chdObj.GetComponent<Image>().sprite);
            DestroyImmediate(chdObj);
            objs.RemoveAt(0);
            yield return null;
        }
    }

    /// <summary>
    /// Returns the fraction of pixel positions whose colors differ, counted over the first
    /// texture's pixel count. 0 means the images are identical and 1 means every pixel differs.
    /// </summary>
    float diff(Image prevImage, Image nextImage)
    {
        Texture2D tex1 = prevImage.sprite.texture;
        Texture2D tex2 = nextImage.sprite.texture;

        Color[] pixels = tex1.GetPixels();
        Color[] pixels2 = tex2.GetPixels();

        int count = 0;
        for (int i = 0; i < pixels.Length; ++i)
        {
            if (pixels[i] != pixels2[i])
                count++;
        }

        return (float)count / (float)pixels.Length;
    }

    public List<Desc> PreProcess(Image prevImage, Image nextImage)
    {
        CanFinish = false;
        List<Desc> descs = new List<Desc>();

        Texture2D tex1 = prevImage.sprite.texture;
        Texture2D tex2 = nextImage.sprite.texture;

        RectTransform trBase = GetComponent<RectTransform>();
        RectTransform tr1 = prevImage.GetComponent<RectTransform>();
        // 픽셀 하나의 크기
        Vector2 pixelSize = new Vector2(tr1.rect.width / tex1.width, tr1.rect.height / tex1.height);

        // 캔버스 4 정점
        Vector2[] scrSpaces = RectTransformToScreenSpace(tr1);

        var startX = scrSpaces[0].x;
        var startY = scrSpaces[0].y;

        Color[] pixels = tex1.GetPixels();
        Color[] pixels2 = tex2.GetPixels();

        // 도트 크기
        int dotPixelSize = (int)Mathf.Lerp(m_dotSizeMin, m_dotSizeMax, diff(prevImage, nextImage));

        for (int y = 0; y < tex1.height; y += dotPixelSize)
        {
            for (int x = 0; x < tex1.width; x += dotPixelSize)
            {
                Color[] subPixels = new Color[dotPixelSize * dotPixelSize];
                Color[] subPixels2 = new Color[dotPixelSize * dotPixelSize];
                int count = 0;
                int sameCount = 0;

                for (int sy = 0; sy < dotPixelSize; ++sy)
                {
                    for (int sx = 0; sx < dotPixelSize; ++sx)
                    {
                        int w = x + sx;
                        int h = y + sy;
                        // Pixels beyond the texture's width or height are skipped, so their slots
                        // in the block arrays keep the default color.
                        if (w >= tex1.width) continue;
                        if (h >= tex1.height) continue;

                        int i = sx + sy * dotPixelSize;
                        int i2 = w + h * tex1.width;

                        subPixels[i] = pixels[i2];
                        subPixels2[i] = pixels2[i2];
                        if (subPixels[i] == subPixels2[i])
                            sameCount++;
                        ++count;
                    }
                }

                // A block whose in-range pixels all match produces no dot.
                if (sameCount == count) continue;

                Texture2D combineTexture = new Texture2D(dotPixelSize, dotPixelSize, TextureFormat.ARGB32, false);
                combineTexture.SetPixels(subPixels2);
                combineTexture.Apply();

                Vector2 viewPos;
                // The block's texture position is mapped to a screen point by interpolating
                // between world corners 0 and 2 (bottom-left and top-right). That point is then
                // converted back into the image's local space.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(tr1, new Vector2(
                    Mathf.Lerp(startX, scrSpaces[2].x, x / (float)tex1.width),
                    Mathf.Lerp(startY, scrSpaces[2].y, y / (float)tex1.height)),
                    Camera.main, out viewPos);

                // Adding the image's localPosition moves the point into its parent's space.
                // pixelSize is stored as the scale so that each block is sized in the image's rect
                // units per texture pixel.
                descs.Add(new Desc(new Vector2(viewPos.x + tr1.transform.localPosition.x, viewPos.y + tr1.transform.localPosition.y), pixelSize, combineTexture));
            }
        }
        return descs;
    }
    
    public void StartChange(Image prevImage, Image nextImage, List<Desc> descs)
    {
        StartCoroutine(CoChange(prevImage, nextImage, descs));
    }

    public static Vector2[] RectTransformToScreenSpace(RectTransform transform)
    {
        Vector2[] result = new Vector2[4];
        
        Vector3[] worldCorner = new Vector3[4];
        transform.GetWorldCorners(worldCorner);
        
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = RectTransformUtility.WorldToScreenPoint(Camera.main, worldCorner[i]);
        }
        return result;
    }
    
    /// <summary>
    /// CoChange checks this gate before cleanup, and PreProcess resets it to false.
    /// </summary>
    public bool CanFinish { get; set; }
}
