// Stand-in for the Unity engine (see UnityEngine.csproj): colliders, renderers, animation, sound
// and the immediate-mode GUI. They hold their state plainly; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box centred on its object, its size times the object's scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            Vector3 half = new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), System.Math.Abs(size.z * s.z)) / 2;
            min = p - half;
            max = p + half;
            return half.x > 0 && half.y > 0 && half.z > 0;
        }
    }

    public class Rigidbody : Component { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class Animator : Behaviour
    {
        public float speed = 1;
        /// <summary>Stand-in state: the last state asked for with Play.</summary>
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        /// <summary>Stand-in state: how many times Play was called.</summary>
        public int plays;
        public void Play() { plays++; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class GUIStyle { }

    public class GUISkin : Object { }

    /// <summary>Buttons answer this frame's click; labels are kept for the frame.</summary>
    public static class GUI
    {
        public static GUISkin skin;
        internal static readonly List<string> labels = new List<string>();

        public static void Box(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { labels.Add(text); }

        public static bool Button(Rect position, string text)
        {
            // GUI space counts y from the top of the screen, input space from the bottom.
            Vector3 p = Input.mousePosition;
            return Input.mouseDown && position.Contains(new Vector3(p.x, Screen.height - p.y, 0));
        }
    }
}
