// Stand-in for Unity's Application (engine stand-in): the program plays the device, not the editor.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor
        {
            get { return false; }
        }

        // No browser here: the address goes to the log.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }
}
