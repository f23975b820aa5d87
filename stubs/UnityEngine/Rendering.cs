// Stand-in for Unity's Camera, SpriteRenderer, Sprite, Canvas and AudioSource (nothing is drawn or heard).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (var g in EngineHost.GameObjects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3(((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, ((w.y - p.y) / (2f * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    // A blank placeholder sprite; the public constructor is the host's addition (Unity builds sprites from textures).
    public sealed class Sprite : Object
    {
        public Rect textureRect;
        public Sprite(string name = "sprite", float width = 100f, float height = 100f) { this.name = name; textureRect = new Rect(0, 0, width, height); }
    }

    public sealed class Canvas : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public bool mute;
        public void Play() { }
    }
}
