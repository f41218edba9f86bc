// Stand-in for Unity's UI types, without drawing: UnityEngine.Canvas, and UnityEngine.UI Graphic (colour,
// rectTransform), Image (sprite, type, fillAmount), Text (text, fontSize) and Shadow/Outline (effect colour
// and distance). Adding a Graphic or a Canvas gives the object a RectTransform, as in Unity.
using System;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        private int sortingOrderValue;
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
        private Type typeValue;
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
        private int fontSizeValue = 14;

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
        private Color effectColorValue = new Color(0f, 0f, 0f, 0.5f);
        private Vector2 effectDistanceValue = new Vector2(1f, -1f);
    }
}
