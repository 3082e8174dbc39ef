// Stand-in for the Unity engine: the built-in components the game uses — colliders and the
// trigger physics, rigidbodies, renderers and materials, textures and sprites, animation, audio,
// particles and the camera. Nothing is drawn or heard; each keeps the state the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return new Bounds(transform.position + center, size);
        }
    }

    /// <summary>No scene holds a 2D collider, so none ever touches another.</summary>
    public class Collider2D : Behaviour { }

    internal struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }

        public bool Intersects(Bounds other)
        {
            Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
            return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Only spin is simulated: torque turns the object about z, slowed by angularDrag.</summary>
    public class Rigidbody2D : Component
    {
        public float angularVelocity;
        internal float angularDrag = 0.5f;
        internal float inertia = 1f;

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            float change = torque / inertia * Mathf.Rad2Deg;
            angularVelocity += mode == ForceMode2D.Impulse ? change : change * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    /// <summary>Trigger overlaps between world boxes, sent every frame; raycasts against the same boxes.</summary>
    public static class Physics
    {
        private static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        private static List<Component> LiveColliders()
        {
            List<Component> found = new List<Component>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled && !c.destroyed)
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        internal static void Step()
        {
            List<Component> colliders = LiveColliders();
            HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Component a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject)
                    {
                        continue;
                    }
                    if (((Collider)a).WorldBounds().Intersects(((Collider)b).WorldBounds()))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Component a, Component b) in now)
            {
                if (!touching.Contains((a, b)))
                {
                    Notify(a, b, "Enter");
                }
            }
            foreach ((Component a, Component b) in touching)
            {
                if (!now.Contains((a, b)) && colliders.Contains(a) && colliders.Contains(b))
                {
                    Notify(a, b, "Exit");
                }
            }
            touching = now;
        }

        private static void Notify(Component a, Component b, string phase)
        {
            string message = "OnTrigger" + phase;
            SendTo(a, message, b);
            SendTo(b, message, a);
        }

        /// <summary>To the scripts on the collider's object and, as for compound colliders, on the object holding its Rigidbody.</summary>
        private static void SendTo(Component collider, string message, Component other)
        {
            List<GameObject> targets = new List<GameObject> { collider.gameObject };
            Rigidbody body = collider.gameObject.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != collider.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.destroyed && Engine.IsLive(go))
                    {
                        Engine.Send(mb, message, other);
                    }
                }
            }
        }

        /// <summary>Spins every live Rigidbody2D by its angular velocity.</summary>
        internal static void Spin(float step)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && body.angularVelocity != 0)
                {
                    go.transform.Rotate(new Vector3(0, 0, body.angularVelocity * step));
                    body.angularVelocity /= 1f + body.angularDrag * step;
                    if (Mathf.Abs(body.angularVelocity) < 0.01f)
                    {
                        body.angularVelocity = 0;
                    }
                }
            }
        }

        /// <summary>The nearest collider box in the layer mask that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            Vector3 dir = direction.normalized;
            foreach (Component c in LiveColliders())
            {
                if (!(c is Collider col) || (layerMask & 1 << c.gameObject.layer) == 0)
                {
                    continue;
                }
                Bounds box = col.WorldBounds();
                float near = 0f, far = maxDistance;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    if (Mathf.Abs(dir[axis]) < 1e-6f)
                    {
                        hit = origin[axis] >= box.min[axis] && origin[axis] <= box.max[axis];
                        continue;
                    }
                    float t0 = (box.min[axis] - origin[axis]) / dir[axis], t1 = (box.max[axis] - origin[axis]) / dir[axis];
                    near = Mathf.Max(near, Mathf.Min(t0, t1));
                    far = Mathf.Min(far, Mathf.Max(t0, t1));
                    hit = near <= far;
                }
                if (hit && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = origin + dir * near, distance = near, collider = col };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            foreach (KeyValuePair<string, Color> pair in source.colors)
            {
                colors[pair.Key] = pair.Value;
            }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        internal Material[] materialList = { new Material() };

        public Material material
        {
            get { return materialList[0]; }
            set { materialList[0] = value; }
        }

        public Material[] materials
        {
            get { return materialList; }
            set { materialList = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>A blank image: there is no renderer, so ReadPixels and Apply store nothing.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    /// <summary>Records triggers; the host plays the clip (Host.Triggered).</summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
        public readonly List<string> triggers = new List<string>();

        public static int StringToHash(string name)
        {
            int hash = name.Aggregate(17, (h, ch) => unchecked(h * 31 + ch));
            hashes[hash] = name;
            return hash;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Host.RaiseTriggered(this, name);
        }

        public void SetTrigger(int id)
        {
            SetTrigger(hashes.TryGetValue(id, out string name) ? name : id.ToString());
        }
    }

    /// <summary>A legacy animation: playing for its length of scaled time.</summary>
    public class Animation : Behaviour
    {
        public float length = 0.5f;
        private float endTime = -1f;

        public bool isPlaying
        {
            get { return Time.time < endTime; }
        }

        public bool Play()
        {
            endTime = Time.time + length;
            return true;
        }
    }

    /// <summary>Keeps whether it plays; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>Play runs for a short fixed time of scaled time, then the system is stopped.</summary>
    public class ParticleSystem : Component
    {
        private const float PlayTime = 1f;
        public Color startColor = Color.white;
        private float endTime = -1f;
        private bool playing;

        public bool isPlaying
        {
            get { return playing && Time.time < endTime; }
        }

        public bool isStopped
        {
            get { return !isPlaying; }
        }

        public void Play()
        {
            playing = true;
            endTime = Time.time + PlayTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>A fixed orthographic view: 5 world units from the centre to the top of the screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                return Engine.LiveObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z + position.z);
        }
    }
}
