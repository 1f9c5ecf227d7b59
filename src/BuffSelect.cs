/*
 * Lets the player pick which owned buffs to use, showing the counts and keeping each choice only
 * as the active state of its selection marker image. Awake sets the localized labels and title
 * sprites, and Start clears any choice whose count is zero. The choose methods toggle a choice
 * only while its count is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffSelect : MonoBehaviour {

	public Text crazyBuffNum;
	public Text improveBuffNum;
	public Image crazySelected;
	public Image improveSelected;
	public Button crazyButton;
	public Button improveButton;
	public Image selectBuffTitle;
	public Image continueBtnTitle;

	public GameObject crazyCN;
	public GameObject crazyEN;
	public GameObject increaseCN;
	public GameObject increaseEN;

	public bool CrazyChosen {
		get {
			// activeInHierarchy is false when any parent is inactive, so the choice then reads
			// false even if the marker itself is active.
			return crazySelected.gameObject.activeInHierarchy;
		}
		set {
			crazySelected.gameObject.SetActive(value);
		}
	}

	public bool ImproveChosen {
		get {
			return improveSelected.gameObject.activeInHierarchy;
		}
		set {
			improveSelected.gameObject.SetActive(value);
		}
	}

	// Use this for initialization
	void Awake () {
		if(GameGlobal.instance().isEnglish > 0)
		{
			crazyCN.SetActive (false);
			crazyEN.SetActive (true);
			increaseCN.SetActive(false);
			increaseEN.SetActive(true);
		}
		else {
			crazyCN.SetActive (true);
			crazyEN.SetActive (false);
			increaseCN.SetActive(true);
			increaseEN.SetActive(false);
		}
		int lan_index = GameGlobal.instance().isEnglish;
		selectBuffTitle.sprite = ResourcesManager.instance().mainSelectBuffTitle[lan_index];
		continueBtnTitle.sprite = ResourcesManager.instance().mainContinueBtnTitle[lan_index];
	}

	// Use this for initialization
	void Start () {
		int cbuff = PlayerPrefs.GetInt("BuffCrazyNum");
		int ibuff = PlayerPrefs.GetInt("BuffImproveNum");
		crazyBuffNum.text = cbuff.ToString();
		improveBuffNum.text = ibuff.ToString();
		if(cbuff == 0)
		{
			CrazyChosen = false;
		}
		if(ibuff == 0)
		{
			ImproveChosen = false;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void CrazyBuffChoose()
	{
		if (PlayerPrefs.GetInt ("BuffCrazyNum") > 0) {
			CrazyChosen = !CrazyChosen;
		}
	}

	public void ImproveBuffChoose()
	{
		if (PlayerPrefs.GetInt ("BuffImproveNum") > 0) {
			ImproveChosen = !ImproveChosen;
		}
	}


}
