// Stand-in for Unity's built-in scene components: renderers, colliders, 2D bodies and joints, the
// camera, canvas and animation. Nothing is drawn and physics is not simulated: the driver's
// `collide` and `invisible` commands send the messages that 2D physics and the renderer would.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter = 4, LowerCenter = 7 }
    public enum ForceMode2D { Force, Impulse }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class LineRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class MeshFilter : Component { public Mesh sharedMesh; }

    public class Collider : Component { public bool enabled = true; }
    /// <summary>2D physics is not simulated; a polygon still answers which points lie inside it.</summary>
    public class Collider2D : Component { }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        /// <summary>Even-odd test of the world point against the polygon placed at the object's position.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector2 p = point - (Vector2)transform.position;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if ((points[i].y > p.y) != (points[j].y > p.y) &&
                    p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x)
                    inside = !inside;
            return inside;
        }
    }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>An impulse on a unit mass: the velocity changes by the force.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force;
        }
    }
    public class DistanceJoint2D : Component { public Rigidbody2D connectedBody; }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
    }
    /// <summary>A contact that the driver reports: the other object (the pork, the game's only thrown
    /// body), touching at its position.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public Collision2D(GameObject other) { gameObject = other; }
        public Transform transform { get { return gameObject.transform; } }
        public int contactCount { get { return 1; } }
        public ContactPoint2D GetContact(int index) { return new ContactPoint2D { point = transform.position, normal = Vector2.zero + new Vector2(0, 1) }; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }
    public struct RaycastHit { public Vector3 point; }
    /// <summary>3D physics is not simulated: rays hit nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
    }
    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) { return Array.IndexOf(layers, name); }
        public static int GetMask(params string[] names) { return names.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        /// <summary>Orthographic projection centred on the camera, the screen's height spanning twice the size.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public float scaleFactor = 1;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    /// <summary>Clips are not played (no renderer); Play reports the clip it was asked for.</summary>
    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            Debug.Log("Animation " + name + " plays " + animation);
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>There is no sound device: the clip is reported.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("AudioSource plays " + (clip == null ? "nothing" : clip.name));
        }
    }
}
