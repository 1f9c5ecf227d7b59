using UnityEngine;

// This behaviour is added to prefabs which are to support the behaviour of pausing.
public class PauseBehaviour : MonoBehaviour
{
    protected bool paused;

    /// <summary>
    /// These are private and never called here, so they can only be reached by name through Unity
    /// messages.
    /// </summary>
    private void OnPauseGame()
    {
        paused = true;
    }

    private void OnResumeGame()
    {
        paused = false;
    }
}
