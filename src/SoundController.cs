using UnityEngine;

/// <summary>
/// The round's sound effects, played once each on this object's AudioSource when sound is on. The
/// scene sets the clips; ShotBall picks from the impact arrays itself.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController data;

    public AudioClip countDown;
    public AudioClip gameOver;
    public AudioClip goal;
    public AudioClip[] fansWonder = new AudioClip[3];//one a praise word, 0 to 2

    public AudioClip[] ballImpactRing;
    public AudioClip[] ballImpactFloor;
    public AudioClip[] ballImpactSheet;
    public AudioClip[] ballImpactPole;
    public AudioClip[] ballImpactNet;

    void Awake()
    {
        data = this;
    }

    void Play(AudioClip clip)
    {
        if (GameGlobal.instance().soundOpen > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }

    public void playCountDown()
    {
        Play(countDown);
    }

    public void playGameOver()
    {
        Play(gameOver);
    }

    public void playFansWonder(int index)
    {
        Play(fansWonder[index]);
    }

    public void playGoal()
    {
        Play(goal);
    }
}
