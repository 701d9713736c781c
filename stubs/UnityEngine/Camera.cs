// Stand-in for UnityEngine's Camera, Screen, Cursor and QualitySettings (Unity engine): a camera holds its settings and
// projects between world, viewport and screen with a pinhole (or orthographic) model over Screen's size; nothing is
// drawn, but onPreRender is raised for each enabled camera at the end of every frame.
using System.Linq;

namespace UnityEngine
{
    public enum ColorSpace { Gamma = 0, Linear = 1 }
    public enum CursorMode { Auto }

    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        public static CameraCallback onPreRender;

        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Depth;
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] private RenderTexture m_TargetTexture;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main =>
            Object.FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")).OrderBy(c => c.m_Depth).FirstOrDefault();

        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray();

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public float farClipPlane { get => m_FarClipPlane; set => m_FarClipPlane = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float depth { get => m_Depth; set => m_Depth = value; }
        public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
        public Rect rect { get => m_Rect; set => m_Rect = value; }

        public int pixelWidth => (int)((m_TargetTexture != null ? m_TargetTexture.width : Screen.width) * m_Rect.width);
        public int pixelHeight => (int)((m_TargetTexture != null ? m_TargetTexture.height : Screen.height) * m_Rect.height);
        private float PixelX => (m_TargetTexture != null ? m_TargetTexture.width : Screen.width) * m_Rect.x;
        private float PixelY => (m_TargetTexture != null ? m_TargetTexture.height : Screen.height) * m_Rect.y;

        // copies the other camera's settings and places this one where it is
        public void CopyFrom(Camera other)
        {
            m_FieldOfView = other.m_FieldOfView;
            m_NearClipPlane = other.m_NearClipPlane;
            m_FarClipPlane = other.m_FarClipPlane;
            m_Orthographic = other.m_Orthographic;
            m_OrthographicSize = other.m_OrthographicSize;
            m_Depth = other.m_Depth;
            m_CullingMask = other.m_CullingMask;
            m_BackgroundColor = other.m_BackgroundColor;
            m_TargetTexture = other.m_TargetTexture;
            m_Rect = other.m_Rect;
            // Unity's CopyFrom also gives this camera the other's layer, which is not copied here.
            transform.SetPositionAndRotation(other.transform.position, other.transform.rotation);
        }
        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        /// <summary>
        /// Always a perspective matrix, even when the camera is orthographic, whereas Unity builds
        /// an orthographic one in that case.
        /// </summary>
        public Matrix4x4 projectionMatrix => Matrix4x4.Perspective(m_FieldOfView, aspect, m_NearClipPlane, m_FarClipPlane);

        // half extents of the view at distance 1 (perspective) or of the whole view (orthographic)
        private Vector2 HalfExtent(float distance)
        {
            var h = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfExtent(local.z);
            if (half.x == 0f || half.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / half.x * 0.5f, 0.5f + local.y / half.y * 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var half = HalfExtent(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(PixelX + v.x * pixelWidth, PixelY + v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3((position.x - PixelX) / pixelWidth, (position.y - PixelY) / pixelHeight, position.z));

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (m_Orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane)), transform.forward);
            var through = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, through - transform.position);
        }

        internal static void RenderAll()
        {
            if (onPreRender == null) return;
            foreach (var camera in allCameras.OrderBy(c => c.m_Depth)) onPreRender?.Invoke(camera);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and not settable from outside; Unity reports the current window or
        /// display size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>
        /// Does nothing; Unity replaces the hardware cursor with the texture.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Always Linear here; Unity reports the color space set for the project.
        /// </summary>
        public static ColorSpace activeColorSpace => ColorSpace.Linear;
    }
}
