// Stand-in for Unity Standard Assets' ButtonHandler (UnityStandardAssets.CrossPlatformInput): presses and releases its virtual button.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class ButtonHandler : MonoBehaviour
    {
        /// <summary>
        /// The virtual button this handler drives.
        /// </summary>
        public string Name;

        public void SetDownState()
        {
            CrossPlatformInputManager.SetButtonDown(Name);
        }

        public void SetUpState()
        {
            CrossPlatformInputManager.SetButtonUp(Name);
        }
    }
}
