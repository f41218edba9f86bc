// Stand-in for Unity's rendering types, without drawing: Camera (Camera.main, orthographic size, background
// colour), Renderer, SpriteRenderer (bounds of the sprite through the transform), Sprite (Sprite.Create: size
// from rect / pixelsPerUnit), Texture and Texture2D (size only, blank), TrailRenderer (keeps the points the
// object passed within `time`).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        private bool orthographicValue = true;
        private float orthographicSizeValue = 5f;
        private Color backgroundColorValue = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);

        public Camera()
        {
            all.Add(this);
        }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                Camera first = null;
                foreach (Camera camera in all)
                {
                    if (!camera.enableDelivered) continue;
                    if (camera.gameObject.CompareTag("MainCamera")) return camera;
                    if (first == null) first = camera;
                }

                return first;
            }
        }

        public bool orthographic
        {
            get { return orthographicValue; }
            set { orthographicValue = value; }
        }

        public float orthographicSize
        {
            get { return orthographicSizeValue; }
            set { orthographicSizeValue = value; }
        }

        public Color backgroundColor
        {
            get { return backgroundColorValue; }
            set { backgroundColorValue = value; }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }
    }

    public class Renderer : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Sprite spriteValue;
        private Color colorValue = Color.white;

        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; }
        }

        public Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        public override Bounds bounds
        {
            get
            {
                if (spriteValue == null) return base.bounds;
                Bounds local = spriteValue.bounds;
                Vector3 lo = local.min, hi = local.max;
                var result = new Bounds(transform.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
                    result.Encapsulate(transform.TransformPoint(corner));
                }

                return result;
            }
        }
    }

    public sealed class Sprite : Object
    {
        private Texture2D textureValue;
        private Rect rectValue;
        private Vector2 normalizedPivot;
        private float pixelsPerUnitValue = 100f;

        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (pixelsPerUnit <= 0f) throw new ArgumentException("Sprite.Create: pixelsPerUnit must be set to a positive non-zero value.");
            return new Sprite { textureValue = texture, rectValue = rect, normalizedPivot = pivot, pixelsPerUnitValue = pixelsPerUnit };
        }

        public Texture2D texture
        {
            get { return textureValue; }
        }

        public Rect rect
        {
            get { return rectValue; }
        }

        public Vector2 pivot
        {
            get { return Vector2.Scale(normalizedPivot, rectValue.size); }
        }

        public float pixelsPerUnit
        {
            get { return pixelsPerUnitValue; }
        }

        public Bounds bounds
        {
            get
            {
                float w = rectValue.width / pixelsPerUnitValue, h = rectValue.height / pixelsPerUnitValue;
                return new Bounds(new Vector3((0.5f - normalizedPivot.x) * w, (0.5f - normalizedPivot.y) * h, 0f), new Vector3(w, h, 0.2f));
            }
        }
    }

    public class Texture : Object
    {
        private int widthValue;
        private int heightValue;

        internal Texture()
        {
        }

        public virtual int width
        {
            get { return widthValue; }
            set { widthValue = value; }
        }

        public virtual int height
        {
            get { return heightValue; }
            set { heightValue = value; }
        }
    }

    public sealed class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        private static readonly List<TrailRenderer> all = new List<TrailRenderer>();

        private float timeValue = 5f;
        private float minVertexDistanceValue = 0.1f;
        private Color startColorValue = Color.white;
        private Color endColorValue = Color.white;
        private bool emittingValue = true;
        [NonSerialized] private List<Vector3> points = new List<Vector3>();
        [NonSerialized] private List<double> stamps = new List<double>();

        public TrailRenderer()
        {
            all.Add(this);
        }

        public float time
        {
            get { return timeValue; }
            set { timeValue = value; }
        }

        public Color startColor
        {
            get { return startColorValue; }
            set { startColorValue = value; }
        }

        public Color endColor
        {
            get { return endColorValue; }
            set { endColorValue = value; }
        }

        public bool emitting
        {
            get { return emittingValue; }
            set { emittingValue = value; }
        }

        public int positionCount
        {
            get { return points.Count; }
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }

        public void Clear()
        {
            points.Clear();
            stamps.Clear();
        }

        internal static void UpdateAll()
        {
            all.RemoveAll(t => t.destroyed);
            foreach (TrailRenderer trail in all)
            {
                if (trail.gameObject.live && trail.enabled) trail.Sample();
            }
        }

        private void Sample()
        {
            double now = Time.timeValue;
            int expired = 0;
            while (expired < stamps.Count && now - stamps[expired] >= timeValue) expired++;
            points.RemoveRange(0, expired);
            stamps.RemoveRange(0, expired);
            if (!emittingValue || timeValue <= 0f) return;
            Vector3 head = transform.position;
            if (points.Count == 0 || (head - points[points.Count - 1]).magnitude >= minVertexDistanceValue)
            {
                points.Add(head);
                stamps.Add(now);
            }
        }
    }
}
