/*
 * Animates one flash icon through three chained iTween stages. Lighting fades and grows it in over
 * 0.4–0.6 s, OnFullLighting pops it to a random nearby spot, and OnPopComplete flies it to
 * targetPosition. OnMoveComplete then adds 1 to the shared on-screen flash count and destroys the
 * icon. Callers set targetPosition and popType before calling Lighting.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FlashProgress : MonoBehaviour {
    private Image foregroundImage;

    public Vector3 targetPosition;
    /// <summary>
    /// Used only to draw the path gizmo in the editor; the movement does not follow it.
    /// </summary>
    public Transform[] path;

    /// <summary>
    /// Multiplies the upward pop: 0 gives random jitter only, 1 lifts the icon by three widths.
    /// </summary>
    public int popType = 0;
    void Start()
    {
        foregroundImage = gameObject.GetComponent<Image>();
        // When Lighting is called right after Instantiate, Start has not run yet, so Value reads 0
        // and the fade-in still starts from 0.
        Value = 0;
    }
    void OnDrawGizmos()
    {
        iTween.DrawPath(path);

    }
    public void Lighting()
    {
        Hashtable complete = new Hashtable();
        int fromFV = this.Value;
        int toFV = 100;
        complete.Add("from", fromFV);
        complete.Add("to", toFV);
        float moveTime = UnityEngine.Random.Range(0.4f, 0.6f);
        complete.Add("time", moveTime);
        complete.Add("onupdate", "TweenedSomeValue");
        complete.Add("onComplete", "OnFullLighting");
        complete.Add("onCompleteTarget", this.gameObject);
        iTween.ValueTo(this.gameObject, complete);
    }

    public void TweenedSomeValue(int val)
    {
        this.Value = val;
    }

    public void OnFullLighting()
    {
        float flashWidth = gameObject.GetComponent<RectTransform>().rect.width;
        float i = UnityEngine.Random.Range(-0.5f * flashWidth, 0.5f * flashWidth);
        float j = UnityEngine.Random.Range(-0.5f * flashWidth, 0.5f * flashWidth);
        Vector3 position = gameObject.transform.position;
        // Worked example: with a width of 40 and popType 1, the icon moves up 120 ± 20 and
        // sideways ± 20.
        Vector3 newPostion = new Vector3(position.x + i, position.y + flashWidth * 3 * popType + j, position.z);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", newPostion, "time", 0.75f,"easetype",iTween.EaseType.easeOutBack, "onComplete", "OnPopComplete", "onCompleteTarget", this.gameObject));
    }

    public void OnPopComplete()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", targetPosition, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuart, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject));
    }

    public void OnMoveComplete()
    {
        int flashNum = 0;
        if (GameGlobal.instance().flashNumText != null)
        {
            // If the text is not a number, TryParse leaves 0 and the text becomes 1.
            int.TryParse(GameGlobal.instance().flashNumText.text, out flashNum);
            GameGlobal.instance().flashNumText.text = (flashNum + 1).ToString();
        }
        Value = 0;
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Interface
    /// </summary>
    public int Value
    {
        get
        {
            if (foregroundImage != null)
            {
                return (int)(foregroundImage.color.a * 100);
            }
            return 0;
        }
        set
        {
            if (foregroundImage != null)
            {
                Color c = foregroundImage.color;
                // A single value drives both size and opacity: 0 gives scale 1 and alpha 0, and
                // 100 gives scale 1.5 and alpha 1.
                float scale = 1 + value/200f;
                foregroundImage.rectTransform.localScale = new Vector3(scale, scale, scale);
                foregroundImage.color = new Color(c.r, c.g, c.b, value / 100f);
            }
        }
    }
}
