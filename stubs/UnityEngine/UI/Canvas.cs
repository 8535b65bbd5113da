// Stand-in for Unity's Canvas and CanvasGroup (UnityEngine): a UI root, and a group whose settings its controls obey.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
