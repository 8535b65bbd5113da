// Stand-in for Unity's Camera (UnityEngine): Camera.main, the screen's aspect and world-to-screen projection; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The vertical field of view in degrees (Unity's default perspective camera).</summary>
        private const float FieldOfView = 60f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in PlayerLoop.Components)
                {
                    Camera camera = c as Camera;
                    if (camera != null && camera.enabled && camera.m_GameObject.m_ActiveInHierarchy && !camera.m_Destroyed && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Width over height of the screen the camera renders to.</summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Pixels from the bottom left of the screen; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float halfWidth = halfHeight * aspect;
            return new Vector3(
                (local.x / halfWidth + 1f) * 0.5f * Screen.width,
                (local.y / halfHeight + 1f) * 0.5f * Screen.height,
                local.z);
        }
    }
}
