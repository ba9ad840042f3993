// Stand-in for Unity's Camera: projection settings and the real screen/viewport/world maths (Render draws nothing).
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        float m_Aspect = -1f;
        Matrix4x4? m_Projection;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        /// <summary>
        /// Always null in this stub, while Unity gives the camera being rendered during a render.
        /// </summary>
        public static Camera current => null;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().OrderBy(c => c.depth).ToArray();
        public static int allCamerasCount => allCameras.Length;

        float LargeurCible => targetTexture != null ? targetTexture.width : Screen.width;
        float HauteurCible => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * LargeurCible, r.y * HauteurCible, r.width * LargeurCible, r.height * HauteurCible); }
            set { rect = new Rect(value.x / LargeurCible, value.y / HauteurCible, value.width / LargeurCible, value.height / HauteurCible); }
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f); }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = -1f; }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_Projection.HasValue) return m_Projection.Value;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { m_Projection = value; }
        }
        public void ResetProjectionMatrix() { m_Projection = null; }

        // Espace caméra de Unity: regard vers -Z.
        public Matrix4x4 cameraToWorldMatrix => Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f));
        public Matrix4x4 worldToCameraMatrix => cameraToWorldMatrix.inverse;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
            float w = clip.w != 0f ? clip.w : 1f;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 ndc = new Vector2(position.x * 2f - 1f, position.y * 2f - 1f);
            Vector3 c;
            if (orthographic)
            {
                c = new Vector3(ndc.x * orthographicSize * aspect, ndc.y * orthographicSize, -position.z);
            }
            else
            {
                Matrix4x4 inv = projectionMatrix.inverse;
                Vector3 dir = inv.MultiplyPoint(new Vector3(ndc.x, ndc.y, 1f));
                c = dir.z != 0f ? dir * (position.z / -dir.z) : Vector3.zero;
            }
            return cameraToWorldMatrix.MultiplyPoint3x4(c);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(position.x * r.width + r.x, position.y * r.height + r.y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 proche = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 loin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(proche, loin - proche);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        /// <summary>
        /// Render and the shader-replacement calls below do nothing in this stub, while Unity draws
        /// the view into its target or sets shaders for later renders.
        /// </summary>
        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
    }
}
