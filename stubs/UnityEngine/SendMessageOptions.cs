// Stand-in for Unity's SendMessageOptions (engine stand-in).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
