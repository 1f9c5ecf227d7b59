/*
 * Tracks whether the player has grabbed this ball and the scoring flags Shooter sets, and plays an
 * impact sound chosen by the name of the object it hits.
 */
using UnityEngine;

public class ShotBall : PauseBehaviour {
    public AudioSource audioSource;
    private Rigidbody thisRigidbody;
    public bool goal;
    public bool failGoalComplete;
    public bool isActive
    {
        get; private set;
    }
    public Material[] ballMaterial;

    public int goalScore;
    // Use this for initialization
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        thisRigidbody = GetComponent<Rigidbody>();
	}
    public void ChangeActive()
    {
        isActive = true;
    }

    public void ResetActive()
    {
        isActive = false;
    }
    void OnCollisionEnter(Collision other)
    {
        // Objects with any other name play no sound.
        switch(other.gameObject.name)
        {
            case "ring":
                PlayRandomClip(SoundController.data.ballImpactRing);
                break;
            case "Floor":
                PlayRandomClip(SoundController.data.ballImpactFloor);
                break;
            case "board":
                PlayRandomClip(SoundController.data.ballImpactSheet);
                break;
            case "pole":
                PlayRandomClip(SoundController.data.ballImpactPole);
                break;
            case "net":
                PlayRandomClip(SoundController.data.ballImpactNet);
                break;
        }
    }
    /// <summary>
    /// Pitch falls and volume rises with speed, which is clamped at 15. At rest the pitch is 1.15
    /// and the volume 0; at 10 they are 0.95 and 1.25; at 15, 0.85 and 1.875. Nothing plays when
    /// soundOpen is 0, and the clip is picked at random.
    /// </summary>
    void PlayRandomClip(AudioClip[] clips)
    {
        float ballSpeed = Mathf.Clamp(thisRigidbody.velocity.magnitude, 0, 15);
        audioSource.pitch = 1.15f - (ballSpeed / 50f);
        if (GameGlobal.instance().soundOpen > 0)
        {

            audioSource.PlayOneShot(clips[Random.Range(0, clips.Length)], ballSpeed/8);
        }
    }

}
