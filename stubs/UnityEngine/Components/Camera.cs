// Stand-in for UnityEngine.Camera: viewport rect and an identity screen-to-world mapping; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The camera on the object tagged MainCamera (a placeholder when the scene has none).</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                Camera cam = go.GetComponent<Camera>();
                if (cam == null) cam = go.AddComponent<Camera>();
                return cam;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
}
