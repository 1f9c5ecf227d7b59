/*
 * Scores a ball that enters this trigger. OnTriggerEnter adds the ball's goalScore to the global
 * score, feeds upgrade progress and the energy bar, and saves a new best. It also shows a floating
 * score popup and, on certain goal counts, a praise word with crowd sound. The MainUI on mainUI
 * holds the shared counters and targets (wonderScore, historyBestScore, textScore) that these
 * steps read and write. Update removes popups once they have been deactivated.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
// 挂在篮筐的组件，是一个碰撞器，检测得分

public class GoalArea : MonoBehaviour
{
    public Image energyBar;
    public Canvas mainUI;
    public Transform goalScoreSpawnLocation;
    public GameObject goalScorePrefab;
	
	// Update is called once per frame
	void Update ()
    {
        //Destory all inactive goal score object and its parent
        if(goalScoreSpawnLocation != null)
        {
            // Popups are spawned as children of this transform, so a child that has gone inactive
            // is finished and is destroyed here on the next frame.
            foreach (Transform child in goalScoreSpawnLocation)
            {
                if (child.gameObject.activeInHierarchy == false)
                {
                    Object.DestroyObject(child.gameObject);
                }
            }
        }



    }

    void WonderShowCheck()
    {
        int index = -1;
        // Maps the goal count to a praise level: 3 gives 0, 6 gives 1, and 9, 12, 15 and so on
        // give 2. Any other count leaves index at -1 and shows nothing.
        if (mainUI.GetComponent<MainUI>().wonderScore == 3)
        {
            index = 0;
        }else if (mainUI.GetComponent<MainUI>().wonderScore == 6)
        {
            index = 1;
        }else if(mainUI.GetComponent<MainUI>().wonderScore > 6 &&
            mainUI.GetComponent<MainUI>().wonderScore % 3 == 0)
        {
            index = 2;
        }

        if (index > -1)
        {
            // Clears the previous praise word so only the newest one is on screen.
            foreach (Transform child in mainUI.GetComponent<MainUI>().wonderfulLocation)
            {
                GameObject.Destroy(child.gameObject);
            }
            GameObject wonderfulWordObj = GameObject.Instantiate(
                mainUI.GetComponent<MainUI>().wonderfulPrefabs[index],
                mainUI.GetComponent<MainUI>().wonderfulLocation.transform);

            int isEnglish = GameGlobal.instance().isEnglish;
            // isEnglish selects the language row and index selects the praise-level column of the
            // sprite table.
            Sprite wonderfulWordSprite = ResourcesManager.instance().mainWonderWord[isEnglish,index];
            wonderfulWordObj.GetComponent<Image>().sprite = wonderfulWordSprite;

            SoundController.data.playFansWonder(index);
        }
    }

    void BestScoreCheck()
    {
        // Saves only when the score beats the stored best, under the mode's string key, so each
        // mode keeps its own record.
        if (GameGlobal.instance().score > mainUI.GetComponent<MainUI>().historyBestScore)
        {
            string str = mainUI.GetComponent<MainUI>().ModeString(GameGlobal.instance().mode);
            int value = GameGlobal.instance().score;
            PlayerPrefs.SetInt(str, value);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        ShotBall shotBall = other.GetComponent<ShotBall>();
        if (shotBall != null)
        {
            int assignedScore = shotBall.goalScore;
            //update the score
            GameGlobal.instance().score += assignedScore;

            // The check runs after the score is added, so the goal that reaches the target is not
            // fed in. With a target of 10 and a score of 8, a 2-point goal makes 10 and AddScore
            // is skipped.
            if (GameGlobal.instance().score < mainUI.GetComponent<MainUI>().nextLevelRequireScoreBackup)
            {
                UpgradeManager.instance.AddScore(GameGlobal.instance().mode, assignedScore);

            }

            //check if there is wonderful words need to show
            mainUI.GetComponent<MainUI>().wonderScore++;
            BestScoreCheck();
            // wonderScore has just been incremented, so the goal being scored counts toward the 3,
            // 6, 9 thresholds.
            WonderShowCheck();


            //spawn goal score visual component
            GameObject goalscore = Instantiate(goalScorePrefab, goalScoreSpawnLocation.transform);
            // Resets the popup to the spawn transform's local origin, whatever offset the prefab
            // carries.
            goalscore.transform.localPosition = new Vector3(0, 0, 0);
            goalscore.SetActive(true);
            GameObject scoreimg = goalscore.transform.GetChild(0).gameObject;
            // goalScore picks the plus-N sprite one-based: a 2-point goal uses mainGoalPlus[1].
            scoreimg.GetComponent<Image>().sprite = ResourcesManager.instance().mainGoalPlus[assignedScore-1];



            mainUI.GetComponent<MainUI>().textScore.text = GameGlobal.instance().score.ToString();
            shotBall.goal = true;
            // The energy bar advances by one per goal, whatever the goal's point value.
            energyBar.GetComponent<EnergyProgress>().AddScore(1);

            SoundController.data.playGoal();
        }
    }
}
