// Stand-in for Unity's UI types, without drawing: UnityEngine.Canvas and UnityEngine.UI Graphic, Image, Text
// and Shadow. Adding a Graphic or a Canvas gives the object a RectTransform, as in Unity.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        private string textValue = string.Empty;

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value ?? string.Empty; }
        }
    }

    public class Shadow : MonoBehaviour
    {
    }
}
