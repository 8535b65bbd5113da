// Stand-in for Unity's ScriptableObject (UnityEngine): data assets; the host creates and fills them as asset files would.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
