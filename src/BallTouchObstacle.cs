/*
 * Applies the penalty when a ball named b1 to b10 hits this obstacle before scoring. In
 * EndlessMode it ends the game; in SurviveMode it counts a failure and ends the game on the third.
 * In every mode it clears MainUI.wonderScore, then sets the ball's touchGround, which starts
 * BallFadeOut.
 */
using UnityEngine;

public class BallTouchObstacle : PauseBehaviour {

	public Canvas mainUI;

	bool MatchBall(string ballName) {
		string[] str = {
			"b1", "b2", "b3", "b4", "b5", "b6", "b7", "b8", "b9", "b10",
		};



		for(int i = 0; i < str.Length; i++)
		{
			if(str[i] == ballName) {
				return true;
			}
		}

		return false;
	}
	void OnCollisionEnter(Collision other)
	{
		if(MatchBall(other.gameObject.name))
		{
			BallFadeOut bfo = other.gameObject.GetComponent<BallFadeOut>();
			ShotBall sb = other.gameObject.GetComponent<ShotBall>();
			// Once touchGround is true, later hits by the same ball skip the penalty.
			if(sb.failGoalComplete == false && sb.goal == false && bfo.touchGround == false)
			{
				if(GameGlobal.instance().mode == GameMode.EndlessMode && mainUI.GetComponent<MainUI>().shooter.playStatus != PlayStatus.GAME_OVER)
				{
					mainUI.GetComponent<MainUI>().shooter.GameOver();
				}
				else if(GameGlobal.instance().mode == GameMode.SurviveMode && mainUI.GetComponent<MainUI>().shooter.playStatus != PlayStatus.GAME_OVER)
				{
					GameGlobal.instance().surviveModeFailTimes++;
					if(GameGlobal.instance().surviveModeFailTimes == 3)
					{
						mainUI.GetComponent<MainUI>().shooter.GameOver();
					}
				}
				mainUI.GetComponent<MainUI>().wonderScore = 0;
			}
			bfo.touchGround = true;
		}
	}
}
