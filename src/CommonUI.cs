/*
 * Shared scene UI: loads a scene asynchronously behind the Loading overlay, adds a click sound to
 * every Button found at Start, and opens the Google Play Games leaderboard after sign-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CommonUI : MonoBehaviour {
	public Image loadImage;
	public GameObject Loading;
	private static UnityEngine.Events.UnityAction events;
	private static System.Action<bool> onSignedInCallback;
	
	public int Value
	{ 
		get
		{ 
			// Maps the image fill (0..1) to a whole percentage, truncating, so 0.456 reads as 45;
			// the setter divides by 100 as a float.
			if (loadImage != null) 
				return (int)(loadImage.fillAmount * 100);
			else
				return 0;
		}
		set
		{
			if (loadImage != null)
				loadImage.fillAmount =(float) value / 100 ; 
			
		}
	}
	
	#region 异步加载关卡
	IEnumerator LoadNextLevelAsync(string sceneName)
	{
		AsyncOperation mAo;
		mAo = SceneManager.LoadSceneAsync(sceneName);
		mAo.allowSceneActivation = false;//在异步加载成功后切换场景
		while (mAo.progress < 0.9f)	//progress返回加载的进度，小于0.9表示没有加载完
		{
			yield return new WaitForEndOfFrame();
		}
		// One more frame passes after progress reaches 0.9 before the scene is allowed to
		// activate.
		yield return new WaitForEndOfFrame();
		mAo.allowSceneActivation = true;
	}
	public void LoadNextScene(string sceneName)
	{
		Loading.SetActive (true);
		StartCoroutine(LoadNextLevelAsync(sceneName));
	}
	#endregion

	protected void Start()
	{
		//为所有的Button按钮添加点击事件
		Button[] buttons = FindObjectsOfType(typeof(Button)) as Button[];
		foreach (Button button in buttons)
		{
			Debug.LogFormat("{0}",button.gameObject.name);
			button.GetComponent<Button>().onClick.AddListener(delegate () 
				{
					MusicBackground.Instance.PlayButtonClicked();
				});
		}

	}
	
	public void OnShowLeaderboard() 
	{
        // The platform is activated on every call before authenticating, and the leaderboard UI
        // opens only after a successful sign-in.
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
			if(success == true)
			{
                Debug.Log("Login Sucess");
                Social.ShowLeaderboardUI();
			}
			else
			{
                Debug.Log("Login failed");
			}
		});
    }

	public void LoadingActive()
	{
		Loading.SetActive (true);
	}

	public void LoadingInactive()
	{
		Loading.SetActive (false);
	}
}
