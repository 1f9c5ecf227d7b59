/*
 * Renders an effect prefab through a dedicated camera into a RenderTexture, which this UI
 * element's RawImage shows. Each enable spawns a new effect instance under the camera that
 * destroys itself after a delay. Disabling only hides the image and the camera, and destroying the
 * component releases the texture.
 */
using UnityEngine;
using UnityEngine.UI;
public class CrazyBurnEffect : MonoBehaviour
{
    private GameObject effectGO;
    public Camera rtCamera;
    public GameObject effectPrefab;

    RenderTexture renderTexture;
    RawImage rawImage;
    void Awake()
    {
        rawImage = gameObject.GetComponent<RawImage>();
        if (rawImage == null)
        {
            rawImage = gameObject.AddComponent<RawImage>();
        }
        // The texture takes its size from sizeDelta once, in Awake, so a later resize of the rect
        // keeps the first size; sizeDelta equals the pixel size only when the anchors do not
        // stretch.
        renderTexture = new RenderTexture((int)this.rectTransform.sizeDelta.x, (int)this.rectTransform.sizeDelta.y, 24);
        renderTexture.antiAliasing = 4;
        rtCamera.targetTexture = renderTexture;
        rawImage.texture = renderTexture;
    }
    public RectTransform rectTransform
    {
        get
        {
            return this.transform as RectTransform;
        }
    }
    void OnEnable()
    {
        rawImage.enabled = true;
        rtCamera.gameObject.SetActive(true);
        effectGO = Instantiate(effectPrefab);
        effectGO.transform.SetParent(rtCamera.gameObject.transform, false);
        // 100 * 0.125 gives 12.5 seconds, so an enable cycle that lasts longer loses its effect
        // before the next OnEnable.
        Destroy(effectGO, 100 * 0.125f);

    }
    void OnDisable()
    {
        Debug.LogFormat("ondisable!");
        rawImage.enabled = false;
        // OnDisable also runs during scene teardown, when the camera may already be destroyed, so
        // the camera is tested first.
        if (rtCamera)
        {
            rtCamera.gameObject.SetActive(false);
        }
    }
    void OnDestroy()
    {
        Destroy(renderTexture);
    }
}
