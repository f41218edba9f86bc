// Stand-in for Unity's UI types, without drawing: UnityEngine.Canvas, and UnityEngine.UI Graphic (colour,
// rectTransform), Image (sprite, fillAmount), Text (text) and Shadow (enabled only). Adding a Graphic or a
// Canvas gives the object a RectTransform, as in Unity.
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
        private Color colorValue = Color.white;

        public virtual Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private Sprite spriteValue;
        private float fillAmountValue = 1f;

        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; }
        }

        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        private string textValue = string.Empty;

        public Text()
        {
            color = new Color(0.196078435f, 0.196078435f, 0.196078435f, 1f);
        }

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
