// Stand-in for Unity's Canvas and CanvasGroup (UnityEngine): a UI root, and a group's alpha; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
