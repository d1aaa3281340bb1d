// Stand-in for the Unity engine's UI: Canvas, CanvasGroup, Text, Image, Button, ScrollRect, and the BlurOptimized image effect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        string value = "";

        public virtual string text { get => value; set => this.value = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        float fill = 1;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        // As Unity: not interactable inside a CanvasGroup that is not interactable.
        public virtual bool IsInteractable()
        {
            if (!interactable)
                return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable)
                        return false;
                    if (g.ignoreParentGroups)
                        break;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // This stub ignores which pointer button was used, while Unity invokes onClick only
            // for the left button.
            if (IsActive() && IsInteractable())
                onClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour
    {
        Vector2 position = new Vector2(0, 1);

        public RectTransform content { get; set; }

        public Vector2 normalizedPosition
        {
            get => position;
            // This stub only stores the value and never moves content, while Unity's ScrollRect
            // sets it by moving content within the viewport and reads it back from there.
            set => position = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
        }

        public float horizontalNormalizedPosition
        {
            get => position.x;
            set => normalizedPosition = new Vector2(value, position.y);
        }

        public float verticalNormalizedPosition
        {
            get => position.y;
            set => normalizedPosition = new Vector2(position.x, value);
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// This stub has an empty body, so nothing is blurred, while the standard asset effect blurs
    /// the camera's image.
    /// </summary>
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
    }
}
