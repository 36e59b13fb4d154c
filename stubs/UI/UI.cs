// Stand-in for the Unity engine: UI graphics and controls (Canvas, Graphic, Text, Image, Button, Toggle, ToggleGroup, Slider, Shadow, ScrollRect).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// An empty Canvas: no render mode, scale factor or sorting, which Unity's Canvas has.
    /// </summary>
    public class Canvas : Behaviour { }
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
    /// The tint a Graphic is drawn with (multiplies its colour); CrossFadeColor tweens it, as in Unity.
    public class CanvasRenderer
    {
        Color c = Color.white;
        public Color GetColor() => c;
        public void SetColor(Color color) => c = color;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected bool m_RaycastTarget = true;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        int tween;

        /// Tweens canvasRenderer's colour (not color) over duration seconds; without useAlpha the alpha stays.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            var from = canvasRenderer.GetColor();
            if (!useAlpha) targetColor.a = from.a;
            int id = ++tween;
            if (duration <= 0 || !gameObject.activeInHierarchy) canvasRenderer.SetColor(targetColor);
            else StartCoroutine(Tween(id, from, targetColor, duration, ignoreTimeScale));
        }

        IEnumerator Tween(int id, Color from, Color to, float duration, bool unscaled)
        {
            for (float t = 0; t < duration && id == tween;)
            {
                t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetColor(Color.Lerp(from, to, Mathf.Clamp01(t / duration)));
                yield return null;
            }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// Checks only the flag; Unity's version is also false when a parent CanvasGroup blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Any click fires onClick here, where Unity's Button reacts only to the left mouse button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public ToggleGroup group { get => m_Group; set => SetGroup(value, true); }
        public bool isOn { get => m_IsOn; set => Set(value); }

        void Set(bool value)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
            onValueChanged.Invoke(m_IsOn);
        }

        void SetGroup(ToggleGroup g, bool setMember)
        {
            if (m_Group != null) m_Group.toggles.Remove(this);
            if (setMember) m_Group = g;
            if (g == null || !IsActive()) return;
            if (!g.toggles.Contains(this)) g.toggles.Add(this);
            if (m_IsOn) g.NotifyToggleOn(this);
        }

        void OnEnable() => SetGroup(m_Group, false);
        void OnDisable() => SetGroup(null, false);
        /// <summary>
        /// As with Button, any pointer button flips the toggle; Unity's Toggle takes only the left
        /// one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }
        internal readonly List<Toggle> toggles = new List<Toggle>();
        internal void NotifyToggleOn(Toggle on) { foreach (var t in toggles.ToArray()) if (t != on) t.isOn = false; }
        public bool AnyTogglesOn() => toggles.Exists(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        public float value
        {
            get => m_Value;
            set { value = Mathf.Clamp(value, m_MinValue, m_MaxValue); if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); }
        }
    }

    public class Shadow : UIBehaviour { }

    /// The content (a child) moves under this rect as viewport: by drag deltas, or by horizontalNormalizedPosition
    /// 0..1 over (content width - viewport width). No elasticity or inertia.
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true;
        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }

        float Hidden(out float viewMin, out float contentMin)
        {
            var view = (RectTransform)transform;
            float s = m_Content.localScale.x;
            viewMin = view.rect.xMin;
            contentMin = m_Content.localPosition.x + m_Content.rect.xMin * s;
            return m_Content.rect.width * s - view.rect.width;
        }

        public float horizontalNormalizedPosition
        {
            get { if (m_Content == null) return 0; float h = Hidden(out float v, out float c); return h > 0.001f ? (v - c) / h : (v > c ? 1 : 0); }
            set
            {
                if (m_Content == null) return;
                float h = Hidden(out float v, out float c);
                var p = m_Content.localPosition;
                p.x += v - value * Mathf.Max(h, 0) - c;
                m_Content.localPosition = p;
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || m_Content == null) return;
            var p = m_Content.localPosition;
            // The screen delta is added straight to the local position; Unity maps the pointer
            // into the viewport's local space and needs the left button.
            if (m_Horizontal) p.x += eventData.delta.x;
            if (m_Vertical) p.y += eventData.delta.y;
            m_Content.localPosition = p;
        }
    }
}
