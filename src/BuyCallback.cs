/*
 * Handles the result of the remove-ads purchase and shows a localized Success or Fail pop-up by
 * activating the text's parent; Awake sets the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCallback : MonoBehaviour {

	public Button adButton;
	public Text popUp;

	public static BuyCallback instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		if(AdsManager.instance().ad_removed)
		{
			adButton.GetComponent<Image>().sprite = ResourcesManager.instance().shareSprite;
		}
	}

	public void remove_ads_success()
	{
		// Must run before saveAdRemove, since removeADBanner returns immediately once ad_removed
		// is true.
		AdsManager.instance().removeADBanner();
		AdsManager.instance().saveAdRemove();
		adButton.GetComponent<Image>().sprite = ResourcesManager.instance().shareSprite;

		if(GameGlobal.instance().isEnglish > 0)
		{
			popUp.text = "Success!";
		}
		else {
			popUp.text = "成功！";
		}

		popUp.transform.parent.gameObject.SetActive (true);

	}

	public void remove_ads_fail()
	{
		if(GameGlobal.instance().isEnglish > 0)
		{
			popUp.text = "Fail!";
		}
		else {
			popUp.text = "失败！";
		}
		
		popUp.transform.parent.gameObject.SetActive (true);
	}
}
