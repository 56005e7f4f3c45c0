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

        public Texture2D texture { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isVisible
        {
            get { return m_Enabled && gameObject.IsLive; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;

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
        internal int m_Width;
        internal int m_Height;

        public int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7
    }

    // Holds its size only; ReadPixels reads nothing, as there is no screen.
    public class Texture2D : Texture
    {
        public readonly TextureFormat format;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }

    // An orthographic camera; screen pixels map linearly onto the view around the camera's x, y.
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public Color backgroundColor = Color.black;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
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

        public void ResetAspect()
        {
            m_Aspect = -1f;
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize, halfW = orthographicSize * aspect;
            float sx = ((position.x - c.x) / halfW + 1f) * 0.5f * Screen.width;
            float sy = ((position.y - c.y) / halfH + 1f) * 0.5f * Screen.height;
            return new Vector3(sx, sy, position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize, halfW = orthographicSize * aspect;
            float wx = (position.x / Screen.width * 2f - 1f) * halfW + c.x;
            float wy = (position.y / Screen.height * 2f - 1f) * halfH + c.y;
            return new Vector3(wx, wy, position.z + c.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(p, transform.forward);
        }
    }
}
