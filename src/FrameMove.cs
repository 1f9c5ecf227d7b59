/*
 * Moves the object back and forth along x toward random targets within ±1.2, but only after the
 * current mode's threshold is met; until then Update returns early. genTarget picks a target on
 * the other side of x = 0 from the current position, with a matching speed sign, and Update asks
 * for a new target once x passes the current one.
 */
using System;
using UnityEngine;

public class FrameMove : PauseBehaviour
{
    private float _speed;
    private float target;

    public float speed = 0.02f;
    void Start()
    {
        genTarget();
    }
    void genTarget()
    {
        float randomX = UnityEngine.Random.Range(-1.2f, +1.2f);
        if(transform.position.x>0)
        {
            target = -Mathf.Abs(randomX); 
            _speed =-speed;
        }
        else if(transform.position.x<0)
        {
            target = Mathf.Abs (randomX); 
            _speed = speed;
        }
        else
        {
            // Exactly at x = 0 the target can fall on either side, and the speed sign follows the
            // sign of the random value.
            target = randomX;
            if (randomX > 0)
                _speed = speed;
            else
                _speed = -speed;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // paused comes from PauseBehaviour; while it is set the object holds its position.
        if (paused)
        {
            return;
        }
        switch (GameGlobal.instance().mode)
        {
            case GameMode.TimeMode:
                {
                    // Worked example: with timeModeTime at 80, 90 - 80 = 10 is below 15, so the
                    // object stays still.
                    if (GameGlobal.MAX_TIME_MODE - GameGlobal.instance().timeModeTime < Constants.TIME_MODE_MOVE_TIME)
                    {
                        return;
                    }
                    break;
                }
            case GameMode.SurviveMode:
                {
                    // Survive mode starts moving once the score reaches 5.
                    if (GameGlobal.instance().score < Constants.MOVE_MODE_MOVE_NUM)
                    {
                        return;
                    }
                    break;
                }
            case GameMode.CountMode:
                {
                    // Worked example: with throwNumScoreMode at 45, 50 - 45 = 5 is below 10, so
                    // the object stays still.
                    if (GameGlobal.MAX_GOAL_NUM - GameGlobal.instance().throwNumScoreMode < Constants.SCORE_MODE_MOVE_NUM)
                    {
                        return;
                    }
                    break;
                }
            case GameMode.EndlessMode:
                {
                    if (GameGlobal.instance().score < Constants.ENDLESS_MODE_MOVE_NUM)
                    {
                        return;
                    }
                    break;
                }
        }

        // Each direction turns once x passes target.
        if (_speed > 0)
        {
            if (transform.position.x > target)
            {
                genTarget();
            }
        }

        if (_speed < 0)
        {
            if (transform.position.x < target)
            {
                genTarget();
            }
        }
        // Translate works in local space by default, so the object's rotation decides which world
        // direction Vector3.left is.
        transform.Translate(Vector3.left * Time.deltaTime * _speed);
    }
}
