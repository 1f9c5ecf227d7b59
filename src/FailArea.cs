/*
 * Trigger volume on one side of the court; side selects what happens when a ShotBall enters. The
 * ceiling (3) hides the ball, resets it and asks the Shooter for a new ball. Every other side
 * counts as a miss once per ball: it clears wonderScore and, depending on the mode, ends the game
 * or counts a survive-mode failure.
 */
using UnityEngine;

/// <summary>
/// Deal with fail
/// </summary>
public class FailArea : MonoBehaviour
{
    public Canvas mainUI;
    /// <summary>
    /// The log texts give 0 left, 1 right, 2 front and 3 ceiling; any other value takes the miss
    /// path with no log.
    /// </summary>
    public int side = 0;

    void OnTriggerEnter(Collider other)
    {
        ShotBall ball = other.GetComponent<ShotBall>();

        if (ball != null)
        {
            switch(side)
            {
                case 0:Debug.Log("lef fail!");break;
                case 1:Debug.Log("right fail!");break;
                case 2:Debug.Log("front fail!");break;
                case 3: {
                        Debug.Log("ceiling fail!");
                        ball.gameObject.SetActive(false);
                        ball.ResetActive();
                        Shooter shooter = FindObjectOfType<Shooter>();
                        // DontRequireReceiver keeps SendMessage from raising an error if no
                        // GenBall handler exists.
                        shooter.SendMessage("GenBall", SendMessageOptions.DontRequireReceiver);
                        return;
                    }
            }



            // The flag sits on the ball, so a ball that passes through several fail areas is
            // counted once.
            if (ball.failGoalComplete)
            {
                Debug.Log("duplicate fail!--------------");
                return;//confirm execute only once
            }

            ball.failGoalComplete = true;
            mainUI.GetComponent<MainUI>().wonderScore = 0;
            if (GameGlobal.instance().mode == GameMode.EndlessMode)
            {
                // The status check keeps GameOver from running again when more balls fall after
                // the game has ended; TimeMode and CountMode only clear wonderScore here.
                if (mainUI.GetComponent<MainUI>().shooter.playStatus != PlayStatus.GAME_OVER)
                    mainUI.GetComponent<MainUI>().shooter.GameOver();
            }
            else if(GameGlobal.instance().mode == GameMode.SurviveMode)
            {
                if (mainUI.GetComponent<MainUI>().shooter.playStatus != PlayStatus.GAME_OVER)
                {
                    GameGlobal.instance().surviveModeFailTimes++;
                    // Misses after game over are not counted, so the third counted miss
                    // (MAX_SURVIVE_NUM is 3) ends the game and the equality is reached only once.
                    if (GameGlobal.instance().surviveModeFailTimes == GameGlobal.MAX_SURVIVE_NUM)
                    {
                        mainUI.GetComponent<MainUI>().shooter.GameOver();
                    }
                }
            }
        }
    }
}
