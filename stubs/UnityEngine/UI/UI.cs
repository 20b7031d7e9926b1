// Stand-in for the Unity engine's UI components: they keep their state for the host's screen; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Material material;
        public bool raycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public bool preserveAspect;

        /// <summary>
        /// This body is empty here. Unity's Image resizes its RectTransform to the sprite's native
        /// pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        public Image image
        {
            get { return targetGraphic as Image ?? GetComponent<Image>(); }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            // This only clamps. Unity's Slider also rounds when set to whole numbers and raises
            // onValueChanged.
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }
}
