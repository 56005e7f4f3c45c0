// Stand-in for the Unity engine's rendering side: Sprite, SpriteRenderer, Texture2D, Camera (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite()
        {
        }

        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // Every sprite is one world unit square, so the size is the object's scale (zero without a sprite).
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                    return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f));
            }
        }
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    // ReadPixels reads nothing, as there is no screen.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    // An orthographic camera; screen pixels map linearly onto the view around the camera's x, y.
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        [NonSerialized] float m_Aspect = -1f;

        // The first enabled camera of an active object; a default one is made if there is none.
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Engine.cameras)
                {
                    if (!cam.m_Destroyed && cam.m_Enabled && cam.gameObject.IsLive)
                        return cam;
                }
                GameObject go = new GameObject("Main Camera");
                go.transform.position = new Vector3(0f, 0f, -10f);
                return go.AddComponent<Camera>();
            }
        }

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : Screen.width / (float)Screen.height; }
            set { m_Aspect = value; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize, halfW = orthographicSize * aspect;
            float sx = ((position.x - c.x) / halfW + 1f) * 0.5f * Screen.width;
            float sy = ((position.y - c.y) / halfH + 1f) * 0.5f * Screen.height;
            return new Vector3(sx, sy, position.z - c.z);
        }
    }
}
