// Stand-in for the Unity engine (UnityEngine), not Unity itself: the components and assets that
// the scripts use. Art, sound and animation are placeholders: sizes, names and lengths only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject o in Engine.objects)
                    if (o.activeInHierarchy && o.tag == "MainCamera" && o.camera != null) return o.camera;
                return null;
            }
        }

        // Screen points are pixels from the bottom-left; z is the distance from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float k = 2 * orthographicSize / Screen.height;
            Vector3 d = p - transform.position;
            return new Vector3(d.x / k + Screen.width / 2f, d.y / k + Screen.height / 2f, d.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>The size of the art in world units, before localScale.</summary>
        public Vector3 size = new Vector3(1, 1, 0);
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, Abs(transform.localScale))); } }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>A box the size of its object's art, times |localScale|, centred on the object.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public bool OverlapPoint(Vector2 point) { return Touches(point, Vector2.zero); }

        internal Vector2 Half() { return Vector3.Scale(size, Renderer.Abs(transform.localScale)) * 0.5f; }

        internal bool Touches(Vector2 centre, Vector2 half)
        {
            Vector2 d = (Vector2)transform.position - centre, h = Half();
            return Math.Abs(d.x) <= h.x + half.x && Math.Abs(d.y) <= h.y + half.y;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Canvas : Component
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float time;

        public void Play() { Debug.Log("Play " + clip.name); }
        public void Stop() { Debug.Log("Stop " + clip.name); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("PlayClipAtPoint " + clip.name); }
    }

    /// <summary>Records the parameters that the scripts set; nothing is animated.</summary>
    public class Animator : Component
    {
        public Dictionary<string, bool> parameters;

        public void SetTrigger(string name) { SetBool(name, true); }
        public void SetBool(string name, bool value) { (parameters = parameters ?? new Dictionary<string, bool>())[name] = value; }
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        public Texture texture;
        public Rect textureRect;
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle(), label = new GUIStyle();
    }
}
