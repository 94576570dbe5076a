// Stand-in for UnityEngine.Camera (Unity engine): nothing is rendered; the projection math between world,
// viewport and screen is real. Camera.main is the first enabled camera tagged MainCamera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public DepthTextureMode depthTextureMode { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public bool allowHDR { get; set; }
        public bool hdr { get; set; }
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool layerCullSpherical { get; set; }

        /// <summary>
        /// Worked out from the pixel size on every read, and the setter ignores the value, whereas
        /// Unity keeps a set aspect until ResetAspect.
        /// </summary>
        public float aspect { get { return (float)pixelWidth / Math.Max(1, pixelHeight); } set { } }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
        /// <summary>
        /// The setter ignores the value, where Unity changes the viewport rect from it.
        /// </summary>
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } set { } }
        /// <summary>
        /// The plain inverse of the transform with no z flip, while Unity's camera space looks down
        /// negative z.
        /// </summary>
        public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }

        public static Camera main
        {
            get
            {
                foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }
        /// <summary>
        /// Gives the main camera, whereas Unity's current is the camera rendering at that moment.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(Camera), false)) if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        /// <summary>
        /// Renders nothing, unlike Unity.
        /// </summary>
        public void Render() { }
        public void ResetAspect() { }
        /// <summary>
        /// Copies only these settings and the pose, leaving depth, targetTexture, depthTextureMode
        /// and the rest as they were, where Unity copies all of the other camera's settings.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; cullingMask = other.cullingMask;
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; rect = other.rect;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }

        Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }
        float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = ToCamera(position);
            float hh = orthographic ? orthographicSize : Math.Abs(l.z) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (hh < 1e-9f) hh = 1e-9f;
            float sign = !orthographic && l.z < 0 ? -1f : 1f;
            return new Vector3(0.5f + sign * l.x / (hh * aspect) * 0.5f, 0.5f + sign * l.y / hh * 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z);
            return FromCamera(new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth + pixelRect.x, v.y * pixelHeight + pixelRect.y, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x - pixelRect.x) / Math.Max(1, pixelWidth), (position.y - pixelRect.y) / Math.Max(1, pixelHeight), position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth + pixelRect.x, position.y * pixelHeight + pixelRect.y, position.z); }
        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
                return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            // In perspective the ray starts at the camera position, where Unity starts it on the
            // near plane.
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        /// <summary>Whether a world point lies inside this camera's view.</summary>
        internal bool Sees(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes of the camera's view, normals inward.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3[] c = new Vector3[8]; // corners: bit 0 = right, bit 1 = top, bit 2 = far
            Vector3 mid = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                c[i] = camera.ViewportToWorldPoint(new Vector3(i & 1, (i >> 1) & 1, (i & 4) == 0 ? camera.nearClipPlane : camera.farClipPlane));
                mid += c[i] / 8f;
            }
            int[,] faces = { { 0, 2, 4 }, { 1, 3, 5 }, { 0, 1, 4 }, { 2, 3, 6 }, { 0, 1, 2 }, { 4, 5, 6 } };
            Plane[] planes = new Plane[6];
            for (int f = 0; f < 6; f++)
            {
                Vector3 a = c[faces[f, 0]], n = Vector3.Cross(c[faces[f, 1]] - a, c[faces[f, 2]] - a);
                if (Vector3.Dot(n, mid - a) < 0) n = -n;
                planes[f] = new Plane(n, a);
            }
            return planes;
        }

        /// <summary>True unless the box lies wholly on the outer side of one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal, far = bounds.center + new Vector3(Math.Sign(n.x) * bounds.extents.x, Math.Sign(n.y) * bounds.extents.y, Math.Sign(n.z) * bounds.extents.z);
                if (p.GetDistanceToPoint(far) < 0f) return false;
            }
            return true;
        }
    }
}
