/*
 * Plays one audio player that lives across scene loads: an opening clip first, then a looping
 * background clip, plus one-shot effects for button presses and collected items. Awake keeps the
 * first instance, destroys later copies and starts playback only when GameGlobal's soundOpen is
 * above zero. Update counts a timer down from the opening clip's length and, at zero, calls
 * PlayFansMusic, which CheckBackgroundMusic can also trigger early.
 */
using UnityEngine;

public class MusicBackground : MonoBehaviour
{
    private static MusicBackground instance = null;
    public static MusicBackground Instance
    {
        get
        {
            return instance;
        }
    }

    public AudioClip startMusic;//game start & creating clips
    public AudioClip fansSound;//real game background
    public AudioClip buttonClicked;//any button pressed
    public AudioClip flashCollected;//in fans mode, when collect effect items

    float startMusicTimer;
    AudioSource backgroundAudio;

    // Use this for initialization
    void Awake()
    {
        //比如，二号场景会重新产生它的对象，随后检测static的instance已经有了，然后把自己符销毁了
        if (instance != null && instance != this)
        {
            // A later copy, such as one placed in another scene, removes itself and returns before
            // it reassigns instance or touches audio.
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        //场景切换时，保证上一个场景的对象不被销毁
        DontDestroyOnLoad(this.gameObject);

        backgroundAudio = GetComponent<AudioSource>();

        // The timer counts down even when sound is off, so a 12-second startMusic still switches
        // clips after 12 seconds of frames.
        startMusicTimer = startMusic.length;
        if (GameGlobal.instance().soundOpen > 0)
        {
            backgroundAudio.Play();
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (startMusicTimer <= 0)
        {
            return;
        }
        startMusicTimer -= Time.deltaTime;
        if (startMusicTimer <= 0)
        {
            //start music finish, play and change to fans sound
            PlayFansMusic();
        }
    }

    public void PlayButtonClicked()
    {
        if (GameGlobal.instance().soundOpen > 0)
        {
            backgroundAudio.PlayOneShot(buttonClicked);
        }
    }

    public void PlayFlashCollected()
    {
        if (GameGlobal.instance().soundOpen > 0)
        {
            Debug.Log("PlayFlashCollected!");
            backgroundAudio.PlayOneShot(flashCollected);
        }
    }

    private void PlayFansMusic()
    {
        backgroundAudio.Stop();
        backgroundAudio.clip = fansSound;
        backgroundAudio.loop = true;

        if (GameGlobal.instance().soundOpen > 0)
        {
            backgroundAudio.Play();
        }
    }

    public void CheckBackgroundMusic()
    {
        if(startMusicTimer > 0)
        {
            // Zeroing the timer first keeps Update from running the switch a second time.
            startMusicTimer = 0;
            PlayFansMusic();
        }
    }

    public void PlayMusic()
    {
        backgroundAudio.Play();
    }

    public void StopMucis()
    {
        backgroundAudio.Stop();
    }
}
