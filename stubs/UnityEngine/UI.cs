// Stand-in for the Unity engine: UI (events, canvas, canvas group, graphics and selectables); values are kept, nothing is drawn
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class RectTransformUtility
    {
        // Canvases are screen-space: a rect's world position is in screen pixels, centred on the rect
        // (its size is sizeDelta scaled like the transform), so the camera changes nothing here.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            // Rotation is ignored and the rect is taken as centred on its position, whereas Unity
            // uses the rect's pivot and tests the point against the rotated rect.
            Vector3 scale = rect.lossyScale;
            Vector2 half = new Vector2(Mathf.Abs(rect.sizeDelta.x * scale.x), Mathf.Abs(rect.sizeDelta.y * scale.y)) * 0.5f;
            Vector3 c = rect.position;
            return screenPoint.x >= c.x - half.x && screenPoint.x <= c.x + half.x && screenPoint.y >= c.y - half.y && screenPoint.y <= c.y + half.y;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }
    }

    public class Slider : Selectable
    {
        public RectTransform fillRect;
        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        // Clamped to min..max; the fill stretches from the left to the value.
        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        /// <summary>
        /// Raises no onValueChanged, unlike Unity's Slider, and the fill always grows from the
        /// left: for example min 0, max 10 and value 2.5 set the fill's anchorMax.x to 0.25.
        /// </summary>
        private void Set(float input)
        {
            m_Value = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (fillRect != null)
            {
                float normalized = Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value);
                fillRect.anchorMin = new Vector2(0f, fillRect.anchorMin.y);
                fillRect.anchorMax = new Vector2(normalized, fillRect.anchorMax.y);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
    }
}
