/*
 * Plays the ResourcesManager tutorial sprite sequence on a SpriteRenderer, advancing one frame
 * each 1/FPS seconds in Update. Playback starts 1.3 s after Start through a Timer. With Loop off,
 * each run ends by stopping and scheduling another delayed Play, so the sequence repeats with a
 * pause between runs. Play and PlayReverse set the direction, and Pause, Resume, Stop and Rewind
 * change IsPlaying and the frame index.
 */
using UnityEngine;

public class TutorialSpritesAnimation : MonoBehaviour
{
    SpriteRenderer spriteRender;
    /// <summary>
    /// -1 means before the first frame, so the first forward step shows frame 0.
    /// </summary>
    int mCurFrame = -1;
    /// <summary>
    /// Time gathered since the last frame change.
    /// </summary>
    float mDelta = 0;

    public int FrameCount
    {
        get
        {
            // Read live on each use, so a change to the sprite array takes effect on the next
            // frame.
            return ResourcesManager.instance().tutorialSprites.Length;
        }
    }
    //动画速度
    public float FPS = 30;
    //是否可用
    public bool IsPlaying = false;
    //开局是否播放
    public bool AutoPlay = false;
    //是否循环播放
    public bool Loop = false;
    //是否正放动画
    public bool Foward = true;

    void Awake()
    {
        spriteRender = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // Forces the inspector value off so that nothing plays before the timer fires.
        IsPlaying = false;
        TimerPlay();
    }

    void TimerPlay()
    {
        Timer tutorial_animation_start = Timer.createTimer("StartTutorialAnimation");
        // Play always plays forward, so every timed restart runs forward, even after a reverse
        // run.
        tutorial_animation_start.startTiming(1.3f, Play);
    }


    void SetSprite(int idx)
    {
        spriteRender.sprite = ResourcesManager.instance().tutorialSprites[idx];
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        IsPlaying = true;
        Foward = true;
    }
    /// <summary>
    /// 反转播放
    /// </summary>
    public void PlayReverse()
    {
        IsPlaying = true;
        Foward = false;
    }

    void Update()
    {
        //不可用或者没有图的时候，不更新
        if (!IsPlaying || FrameCount == 0)
        {
            return;
        }
        mDelta += Time.deltaTime;
        //累加系统耗时时间
        if (mDelta > 1 / FPS)
        {
            // Resetting to 0 instead of subtracting 1/FPS drops the leftover time, so coarse frame
            // times can make the real rate fall below FPS.
            mDelta = 0;
            if (Foward)
            {
                mCurFrame++;
            }
            else
            {
                mCurFrame--;
            }
            if (mCurFrame >= FrameCount)
            {
                if (Loop)
                {
                    // Wraps to the first frame and keeps playing with no pause.
                    mCurFrame = 0;
                }
                else
                {
                    // The method returns before SetSprite, so the last frame stays on screen
                    // during the 1.3 s wait. The next pass steps on to frame 0.
                    IsPlaying = false;
                    mCurFrame = -1;
                    TimerPlay();
                    return;
                }

            }
            else if (mCurFrame < 0)
            {
                if (Loop)
                {
                    // A reverse loop wraps to the last frame.
                    mCurFrame = FrameCount - 1;
                }
                else
                {
                    IsPlaying = false;
                    // The restart that follows goes forward from this index, which is already the
                    // end.
                    mCurFrame = FrameCount - 1;
                    TimerPlay();
                    return;
                }
            }
            //更新贴图
            SetSprite(mCurFrame);
        }
    }


    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        IsPlaying = false;
    }

    /// <summary>
    /// 继续
    /// </summary>
    public void Resume()
    {
        if (!IsPlaying)
        {
            IsPlaying = true;
        }
    }
    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        mCurFrame = 0;
        // Shows frame 0 and halts. A later Play continues from here, so frame 1 comes next.
        SetSprite(mCurFrame);
        IsPlaying = false;
    }
    /// <summary>
    /// 倒回并播放
    /// </summary>
    public void Rewind()
    {
        // Same reset as Stop, but playback continues forward at once.
        mCurFrame = 0;
        SetSprite(mCurFrame);
        Play();
    }
}
