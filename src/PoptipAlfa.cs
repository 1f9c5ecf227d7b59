using UnityEngine;
using UnityEngine.UI;

public class PoptipAlfa : MonoBehaviour
{
    public Text tipTxt;

    void ChangeAlfa(float alfa)
    {
        Color col = tipTxt.color;
        tipTxt.color = new Color(col.r,col.g,col.b,alfa);
    }

    void OnEnable(){
        // Restarts on every enable. It fades alpha from 1 to 0 over 1 second and passes each value
        // to ChangeAlfa by name, then switches the panel off so that the next pop-up fades again.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.0f, "onupdate", "ChangeAlfa", "onupdatetarget", this.gameObject,"easetype",iTween.EaseType.easeInSine,"oncomplete","FadeComplete","oncompletetarget",this.gameObject));
    }

    void FadeComplete(){
        gameObject.SetActive(false);
    }

    void OnDisable(){
        Color col = tipTxt.color;
        tipTxt.color = new Color(col.r,col.g,col.b,1.0f);
    }
}
