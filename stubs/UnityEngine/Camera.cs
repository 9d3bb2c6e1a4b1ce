// Stand-in for the Unity engine: the orthographic Camera (Camera.main, viewport rect, screen and
// world conversions from Screen's size), GL.Clear and GUI.Label, which draw nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? fixedAspect;

        /// <summary>
        /// Starts true here; a new Unity camera starts as perspective.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public int cullingMask { get; set; } = -1;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.SceneObjects())
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                        foreach (Camera cam in go.GetComponents<Camera>())
                            if (cam.enabled)
                                return cam;
                return null;
            }
        }

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            }
        }

        public int pixelWidth
        {
            get { return (int)(pixelRect.width + 0.5f); }
        }

        public int pixelHeight
        {
            get { return (int)(pixelRect.height + 0.5f); }
        }

        // Width over height of the camera's part of the screen, unless set.
        public float aspect
        {
            get
            {
                if (fixedAspect.HasValue)
                    return fixedAspect.Value;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { fixedAspect = value; }
        }

        // The world rectangle the camera sees, centred on its position.
        internal Rect WorldView()
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            Vector3 p = transform.position;
            return new Rect(p.x - halfWidth, p.y - halfHeight, halfWidth * 2f, halfHeight * 2f);
        }

        /// <summary>
        /// This and WorldToScreenPoint map orthographically even when orthographic is false, unlike
        /// Unity, which then projects through the view frustum.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = pixelRect, view = WorldView();
            float vx = pixels.width > 0f ? (position.x - pixels.x) / pixels.width : 0f;
            float vy = pixels.height > 0f ? (position.y - pixels.y) / pixels.height : 0f;
            return new Vector3(view.x + vx * view.width, view.y + vy * view.height, transform.position.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect pixels = pixelRect, view = WorldView();
            float vx = view.width > 0f ? (position.x - view.x) / view.width : 0f;
            float vy = view.height > 0f ? (position.y - view.y) / view.height : 0f;
            return new Vector3(pixels.x + vx * pixels.width, pixels.y + vy * pixels.height, position.z - transform.position.z);
        }
    }

    public static class GL
    {
        /// <summary>
        /// Clears nothing here, unlike Unity's GL.Clear.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
        {
        }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing here, unlike Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, string text)
        {
        }
    }
}
