/*
 * Each time the object is enabled, it rises 50 world units over two seconds. It then snaps back to
 * where it started and deactivates itself, ready to be enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalScoreMove : MonoBehaviour {

    Vector3 backupPos;

    private void OnEnable()
    {
        backupPos = gameObject.transform.position;
        float posy = gameObject.transform.position.y;
        iTween.MoveTo(gameObject, iTween.Hash(
            "y", posy+50f,
            "time", 2.0f,
            "onComplete", "OnMoveComplete",
            "onCompleteTarget", gameObject,
            "easetype", iTween.EaseType.easeInSine));
    }

    void OnMoveComplete()
    {
        gameObject.transform.position = backupPos;
        gameObject.SetActive(false);
    }
}
