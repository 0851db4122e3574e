// Stand-in for the Unity engine's Camera: an orthographic view that turns screen points into world points and rays.
namespace UnityEngine
{
    public enum DepthTextureMode { None = 0, Depth = 1 }

    /// <summary>
    /// Always orthographic here, with no field of view or orthographic switch, while Unity's Camera
    /// can also project in perspective.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        float? aspectValue;
        public float orthographicSize { get; set; } = 5f;
        internal float nearClipPlane = 0.3f;
        public DepthTextureMode depthTextureMode { get; set; }
        public float aspect { get { return aspectValue ?? (Screen.height == 0 ? 1f : (float)Screen.width / Screen.height); } set { aspectValue = value; } }

        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.all)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3(
                (Screen.width == 0 ? 0f : position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                (Screen.height == 0 ? 0f : position.y / Screen.height * 2f - 1f) * orthographicSize,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1f) / 2f * Screen.width, (local.y / orthographicSize + 1f) / 2f * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
        }
    }
}
