// Stand-in for Unity's physics 2D, renderers, audio and animator components (UnityEngine), and
// its UI (UnityEngine.UI, UnityEngine.Events), written from what src/ calls. Renderers and UI only
// hold what the scripts set, so the example can print it; each sound that starts prints one line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    /// <summary>A box of size about its transform's position, turned with the transform.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 ToLocal(Vector2 p)
        {
            Vector2 d = p - (Vector2)transform.position;
            double r = -transform.rotation.eulerAngles.z * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector2((float)(d.x * c - d.y * s), (float)(d.x * s + d.y * c));
        }

        internal bool Contains(Vector2 p)
        {
            Vector2 l = ToLocal(p);
            return Math.Abs(l.x) <= size.x / 2 && Math.Abs(l.y) <= size.y / 2;
        }

        /// <summary>The fraction of a to b where the segment first touches the box, or -1.</summary>
        internal float Entry(Vector2 a, Vector2 b)
        {
            Vector2 la = ToLocal(a), lb = ToLocal(b);
            float t0 = 0, t1 = 1;
            if (!Slab(la.x, lb.x - la.x, size.x / 2, ref t0, ref t1)) return -1;
            if (!Slab(la.y, lb.y - la.y, size.y / 2, ref t0, ref t1)) return -1;
            return t0;
        }

        static bool Slab(float start, float dir, float half, ref float t0, ref float t1)
        {
            if (Math.Abs(dir) < 1e-9f) return Math.Abs(start) <= half;
            float ta = (-half - start) / dir, tb = (half - start) / dir;
            if (ta > tb) { float t = ta; ta = tb; tb = t; }
            t0 = Math.Max(t0, ta);
            t1 = Math.Min(t1, tb);
            return t0 <= t1;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float fraction;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<BoxCollider2D> Colliders()
        {
            return Engine.Active<BoxCollider2D>().Where(c => c.enabled);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D hit = new RaycastHit2D { fraction = 2 };
            foreach (BoxCollider2D c in Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                float t = c.Entry(start, end);
                if (t >= 0 && t < hit.fraction) hit = new RaycastHit2D { collider = c, fraction = t };
            }
            return hit;
        }

        /// <summary>The collider drawn on top, the one created last, that holds the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Colliders().LastOrDefault(c => c.Contains(point));
        }
    }

    public class Canvas : Behaviour { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    public class Renderer : Component
    {
        bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public readonly List<Vector3> positions = new List<Vector3>();
        public Color startColor = Color.white, endColor = Color.white;

        /// <summary>
        /// Writing past the end here pads the list with zero points; Unity's LineRenderer instead
        /// has a set positionCount and rejects an index at or beyond it.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }

        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Engine.Print("sound: " + clip.name); }

        /// <summary>
        /// The delay is ignored: the sound starts and prints at once, where Unity starts it only
        /// after delay seconds.
        /// </summary>
        public void PlayDelayed(float delay) { Play(); }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { Engine.Print("sound: " + oneShot.name); }
    }

    public class Animator : Behaviour
    {
        public readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// A parameter that was never set reads as false here, and as 0 in GetInteger, with no
        /// message; Unity's Animator also returns the default but logs a warning that the parameter
        /// does not exist.
        /// </summary>
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    /// <summary>value is kept within 0..maxValue; a new maxValue clamps it.</summary>
    public class Slider : Behaviour
    {
        float current, max = 1;

        public float value { get { return current; } set { current = Mathf.Clamp(value, 0, max); } }

        public float maxValue { get { return max; } set { max = value; this.value = current; } }
    }

    public class GraphicRaycaster : Behaviour { }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
