// Part of the plain stand-in for the Unity engine: Camera, Light, RenderSettings and Texture (values kept, nothing drawn).
namespace UnityEngine
{
    /// <summary>A camera draws nothing; screen and world points map one to one.</summary>
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => position;

        /// <summary>A ray from the screen point (at the camera's depth) along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, transform.position.z), transform.forward);
    }

    public class Light : Behaviour
    {
        Color colorField = Color.white;
        float intensityField = 1f;

        public Color color { get => colorField; set => colorField = value; }
        public float intensity { get => intensityField; set => intensityField = value; }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f);
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;

        internal static void Reset()
        {
            fogColor = new Color(0.5f, 0.5f, 0.5f);
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }

    public class Texture : Object { }
}
