/*
 * Fades a score image from opaque to transparent over two seconds each time its object is enabled.
 * On disable it restores full opacity, so the next enable starts visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalScoreAlfa : MonoBehaviour {

    public Image goalScoreImg;

    void ChangeAlfa(float alfa)
    {
        Color tempcolor = goalScoreImg.color;
        goalScoreImg.color = new Color(tempcolor.r,
            tempcolor.g, tempcolor.b, alfa);
    }

    private void OnEnable()
    {
        // iTween calls ChangeAlfa on this object every update with the eased alpha, going from 1
        // to 0.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1.0f,
            "to", 0.0f,
            "time", 2.0f,
            "onupdate", "ChangeAlfa",
            "onupdatetarget", gameObject,
            "easetype", iTween.EaseType.easeInSine));
    }


    private void OnDisable()
    {
        Color tempcolor = goalScoreImg.color;
        goalScoreImg.color = new Color(tempcolor.r,
            tempcolor.g, tempcolor.b, 1.0f);
    }
}
