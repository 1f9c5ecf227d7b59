// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): graphics keep what
// they show; buttons take pointer events and tint through their transition.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                }
            }
        }

        internal UnityEvent Copy()
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// This is one instance that is never null. In Unity, current is the scene's active
        /// EventSystem and may be null.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }

    public class PointerEventData
    {
    }

    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    // The tint a graphic shows over its colour.
    public class CanvasRenderer
    {
        Color color = Color.white;

        public Color GetColor()
        {
            return color;
        }

        public void SetColor(Color value)
        {
            color = value;
        }
    }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        [NonSerialized]
        CanvasRenderer renderer;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public CanvasRenderer canvasRenderer
        {
            // This is made on first use and held by the graphic. In Unity, the CanvasRenderer is a
            // component on the same GameObject.
            get { return renderer ?? (renderer = new CanvasRenderer()); }
        }

        // The fade is not animated: the target tint shows at once.
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            Color current = canvasRenderer.GetColor();
            canvasRenderer.SetColor(useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, current.a));
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color disabledColor;
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white,
                    highlightedColor = new Color(0.96f, 0.96f, 0.96f),
                    pressedColor = new Color(0.78f, 0.78f, 0.78f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
                    colorMultiplier = 1f,
                    fadeDuration = 0.1f
                };
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Disabled
        }

        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic;
        [SerializeField]
        bool m_Interactable = true;
        bool pointerInside;
        bool pointerDown;

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                m_Interactable = value;
                Evaluate(false);
            }
        }

        public bool IsInteractable()
        {
            // This checks only the flag. Unity also returns false inside a non-interactable
            // CanvasGroup.
            return m_Interactable;
        }

        protected virtual void OnEnable()
        {
            Evaluate(true);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            pointerInside = true;
            Evaluate(false);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            pointerInside = false;
            Evaluate(false);
        }

        /// <summary>
        /// This only sets the pressed flag. Unity's version also ignores buttons other than the
        /// left one and selects the object in the EventSystem.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            pointerDown = true;
            Evaluate(false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            pointerDown = false;
            Evaluate(false);
        }

        void Evaluate(bool instant)
        {
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                return;
            }
            SelectionState state = !m_Interactable ? SelectionState.Disabled
                : pointerDown ? SelectionState.Pressed
                : pointerInside ? SelectionState.Highlighted : SelectionState.Normal;
            DoStateTransition(state, instant);
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            // SpriteSwap and Animation transitions do nothing here. Unity swaps the sprite or sets
            // animator triggers for them.
            if (transition != Transition.ColorTint || targetGraphic == null)
            {
                return;
            }
            Color tint = state == SelectionState.Disabled ? colors.disabledColor
                : state == SelectionState.Pressed ? colors.pressedColor
                : state == SelectionState.Highlighted ? colors.highlightedColor : colors.normalColor;
            targetGraphic.CrossFadeColor(tint * colors.colorMultiplier, instant ? 0f : colors.fadeDuration, true, true);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // No check is made of which pointer button clicked. Unity's Button reacts only to the
            // left button.
            if (isActiveAndEnabled && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }
}
