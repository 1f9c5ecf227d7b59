/*
 * Runs the ball shop screen. At Start it walks the slots under gridLayoutPanel, reads each one's
 * unlock flag from PlayerPrefs, shows the ball sprite for unlocked slots and frames the saved
 * SelectedBall. Clicking a slot selects it, or, if it is locked, spends 200 FlashNum to unlock and
 * select it. The SelectedBall index saved here is what Shooter uses as its ball material index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ShopUIController : CommonUI
{
    [SerializeField]
    public Text flashNumText;
    public GameObject gridLayoutPanel;  
    public  Text popUp;

    public Text unlockBall;

    private GameObject[] balls;

    private GameObject selectedBox;
    private int unlockBallNum;

    public GameObject ballTab;
    public GameObject energyTab;

    public Image ballDark;
    public Image ballLight;
    public Image eneryDark;
    public Image eneryLight;

    public void BallTabClicked()
    {
        ballTab.SetActive(true);
        energyTab.SetActive(false);
    }
    public void EneryTabClicked()
    {
        ballTab.SetActive(false);
        energyTab.SetActive(true);
    }

    private string GetBallKey(int ballIndex)
    {
        return "ball" + ballIndex;
    }
    /// <summary>
    /// Ball 0 is unlocked by default and every other ball is locked. A missing key is written with
    /// that default before being read, so the call also seeds PlayerPrefs.
    /// </summary>
    public bool CheckBallUnlock(int ballIndex)
    {
		string key = GetBallKey (ballIndex);
		if (ballIndex > 0) 
		{
			if (!PlayerPrefs.HasKey(key) )
			{
				PlayerPrefs.SetInt(key, 0);
			}
		} 
		else 
		{
			if (!PlayerPrefs.HasKey(key) )
			{
				PlayerPrefs.SetInt(key, 1);
			}

		}
		return (PlayerPrefs.GetInt (key) > 0);
    }

    /// <summary>
    /// Builds the selection frame as a 210×210 copy of the slot, placed at the slot's centre as its
    /// child. The copy loses ShopBall and Button so it cannot be clicked as a ball. Only one frame
    /// is tracked in selectedBox, so callers destroy the old one first. Both isFirst branches give
    /// the same position.
    /// </summary>
    public void MakeSelectedBox(GameObject parentBall,bool isFirst)
    {
        float boxWidth = 210f;
        float boxHeight = 210f;
        Vector3 boxPosition;
        if (isFirst)
        {
            boxPosition = new Vector3(0f, 0f, 0f);
        }
        else
        {
            boxPosition = new Vector3(0f, 0f, 0f);
        }

        selectedBox = Instantiate(parentBall, parentBall.transform);
        selectedBox.transform.localPosition = boxPosition;
        RectTransform rectTransform = (RectTransform)selectedBox.transform;
        rectTransform.sizeDelta = new Vector2(boxWidth, boxHeight);

        Destroy(selectedBox.GetComponent<ShopBall>());
        Destroy(selectedBox.GetComponent<Button>());
        selectedBox.GetComponent<Image>().sprite = ResourcesManager.instance().selectedBallBox;
    }
	void Awake()
	{
		ResourcesManager.instance ();
		// isEnglish indexes the localized tab sprites.
		int index = GameGlobal.instance().isEnglish;
		ballDark.sprite = ResourcesManager.instance().shopBallDark[index];
		ballLight.sprite = ResourcesManager.instance().shopBallLight[index];
		eneryDark.sprite = ResourcesManager.instance().shopEnergyDark[index];
		eneryLight.sprite = ResourcesManager.instance().shopEnergyLight[index];
	}
    void Start()
    {
        base.Start();
        balls = new GameObject[50];
        int index = 0;
        unlockBallNum = 0;
		System.DateTime now = System.DateTime.UtcNow;

         // Slots are numbered in child order, so the n-th child of the grid is ball n.
         foreach (Transform child in gridLayoutPanel.transform)
        {
            balls[index] = child.gameObject;
            if (CheckBallUnlock(index))
            {


                 balls[index].GetComponent<Image>().sprite = ResourcesManager.instance().ballSprites[index];
                balls[index].GetComponent<ShopBall>().isLock = false;
                unlockBallNum++;

                // The frame is drawn only if the saved selection is an unlocked ball.
                if (PlayerPrefs.GetInt("SelectedBall") == index)
                {
                    MakeSelectedBox(balls[index], true);
                }
               

			} else {
				balls [index].GetComponent<ShopBall> ().isLock = true;
			}

            balls[index].GetComponent<ShopBall>().ballIndex = index;
            index++;
        }


        flashNumText.text = PlayerPrefs.GetInt("FlashNum").ToString();
        GameGlobal.instance().AttachFlashNumText(flashNumText);
 
        // Shows the unlocked count out of 50, for example 12/50.
        unlockBall.text = unlockBallNum.ToString() + "/" + 50.ToString();

		// Opens the energy tab instead once all 50 balls are unlocked.
		if (unlockBallNum < 50) {
			ballTab.SetActive (true);
			energyTab.SetActive (false);
		} else {
			ballTab.SetActive (false);
			energyTab.SetActive (true);
		}

		if (AdsManager.instance().bannerActive)
		{
			AdsManager.instance().showADBanner(BannerAlign.BOTTOM_Y_0);
		}
		MusicBackground.Instance.CheckBackgroundMusic();
    }
	/// <summary>
	/// Keeps asking AdsManager to show the banner for as long as it reports the banner inactive.
	/// </summary>
	void Update()
	{
		if( !AdsManager.instance().bannerActive)
		{
			AdsManager.instance().bannerActiveCheck(BannerAlign.BOTTOM_Y_0);
		}
	}
    public void FlashNotEnoughPop()
    {
		if (GameGlobal.instance().isEnglish>0) {
			popUp.text = "Not enough!";
		} else {
			popUp.text =  "数量不足";
		}
        popUp.transform.parent.gameObject.SetActive(true);
    }
    /// <summary>
    /// Relies on the clicked button being the EventSystem's current selection. With 250 FlashNum,
    /// clicking a locked slot leaves 50, saves its unlock flag, moves the frame and selects it.
    /// With 150 FlashNum only the popup appears.
    /// </summary>
    public void BallBoxOnClicked()
    {
        GameObject gameObject = EventSystem.current.currentSelectedGameObject;
        int tmpIndex = gameObject.GetComponent<ShopBall>().ballIndex;
			
        if (gameObject.GetComponent<ShopBall>().isLock)
        {
            int flashNum = PlayerPrefs.GetInt("FlashNum");
            if (flashNum >= 200)
            {
                flashNum -= 200;
                gameObject.GetComponent<Image>().sprite = ResourcesManager.instance().ballSprites[tmpIndex];
                gameObject.GetComponent<ShopBall>().isLock = false;
                PlayerPrefs.SetInt("FlashNum", flashNum);
                PlayerPrefs.SetInt(GetBallKey(tmpIndex), 1);
                flashNumText.text = flashNum.ToString();
                unlockBallNum++;
                unlockBall.text = unlockBallNum.ToString() + "/" + 50.ToString();
                Destroy(selectedBox);
                MakeSelectedBox(gameObject, false);
                PlayerPrefs.SetInt("SelectedBall", tmpIndex);

            }
            else
            {
                FlashNotEnoughPop();
            }
        }
        else//选中当前球
        {
            Destroy(selectedBox);
            MakeSelectedBox(gameObject, false);
            PlayerPrefs.SetInt("SelectedBall", tmpIndex);

        }
    }
    public void backHome()
    {
        LoadNextScene("Start");
    }
}
