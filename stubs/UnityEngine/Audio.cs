// Stand-in for Unity's audio: sources keep what they play; there is no sound device.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        bool playing;
        float playedAt;

        // Kept for inspection: the last clip played once over the current one, and how many were.
        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        public bool isPlaying
        {
            get { return playing && (loop || clip == null || Time.unscaledTime - playedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            playedAt = Time.unscaledTime;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShot = clip;
            oneShotCount++;
        }
    }
}
