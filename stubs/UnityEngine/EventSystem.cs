// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): EventSystem.current and whether a touch is over UI (the host says so when it feeds the touch).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        /// <summary>True while the touch with that finger id was fed as aimed at a UI element.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return Input.IsOverUi(pointerId);
        }

        /// <summary>The mouse pointer, which on mobile follows the first touch.</summary>
        public bool IsPointerOverGameObject()
        {
            return Input.IsOverUi(-1);
        }
    }
}
