// Stand-in for Unity's rendering types, without drawing: Camera, Renderer, SpriteRenderer, Sprite, Texture2D
// and TrailRenderer.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        public Camera()
        {
            all.Add(this);
        }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                // Any camera whose enable has been delivered qualifies, unlike Unity, which
                // returns only an enabled camera tagged MainCamera.
                return all.Find(c => c.enableDelivered);
            }
        }

        public bool orthographic { get; set; } = true;

        public float orthographicSize { get; set; } = 5f;

        public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds local = sprite.bounds;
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
        private Rect rect;
        private Vector2 normalizedPivot;
        private float pixelsPerUnit;

        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The texture argument is ignored, so the sprite's size comes from its rect and pixels
            // per unit alone.
            return new Sprite { rect = rect, normalizedPivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }

        public Bounds bounds
        {
            get
            {
                float w = rect.width / pixelsPerUnit, h = rect.height / pixelsPerUnit;
                return new Bounds(new Vector3((0.5f - normalizedPivot.x) * w, (0.5f - normalizedPivot.y) * h, 0f), new Vector3(w, h, 0.2f));
            }
        }
    }

    // Blank: nothing reads a texture's pixels or size here.
    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public bool emitting { get; set; } = true;

        // Nothing is drawn, so there are no trail points to clear.
        public void Clear()
        {
        }
    }
}
