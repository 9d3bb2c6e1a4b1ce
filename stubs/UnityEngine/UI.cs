// Stand-in for the Unity engine: UnityEngine.UI, the UI components (Text, Image, Button, Slider,
// Toggle). They keep state only; nothing is drawn. The host clicks a control with Click().
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color tint = new Color(1f, 1f, 1f, 1f);

        public virtual Color color
        {
            get { return tint; }
            set { tint = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        string content = "";

        public virtual string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        Sprite shown;
        float fill = 1f;

        public Sprite sprite
        {
            get { return shown; }
            set { shown = value; }
        }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class Selectable : UIBehaviour
    {
        bool isInteractable = true;

        public bool interactable
        {
            get { return isInteractable; }
            set
            {
                if (isInteractable == value)
                    return;
                isInteractable = value;
                // A control that stops being interactable loses the selection, as in Unity.
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // For the host: a mouse click on this control. Pressing selects it, releasing acts on it;
        // nothing happens while it is inactive, disabled or not interactable.
        public void Click()
        {
            if (!isActiveAndEnabled || !isInteractable)
                return;
            Select();
            Press();
        }

        internal virtual void Press()
        {
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
            set { clicked = value; }
        }

        internal override void Press()
        {
            clicked.Invoke();
        }

        internal override void ResetState(GameObject owner)
        {
            base.ResetState(owner);
            clicked = (ButtonClickedEvent)clicked.Copy();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float min, max = 1f, current;
        SliderEvent changed = new SliderEvent();

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                Set(current);
            }
        }

        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        // The selected slider moves a tenth of its range per arrow key press, as the event
        // system's navigation does.
        void Update()
        {
            if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject != gameObject || !interactable)
                return;
            if (Input.GetKeyDown(KeyCode.RightArrow))
                Set(current + (max - min) * 0.1f);
            if (Input.GetKeyDown(KeyCode.LeftArrow))
                Set(current - (max - min) * 0.1f);
        }

        /// <summary>
        /// Clamps only; Unity's Slider also rounds to whole numbers when its wholeNumbers flag is
        /// set, and this stub has no such flag.
        /// </summary>
        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, min, max);
            if (clamped == current)
                return;
            current = clamped;
            changed.Invoke(clamped);
        }

        internal override void ResetState(GameObject owner)
        {
            base.ResetState(owner);
            changed = (SliderEvent)changed.Copy();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;
        ToggleEvent changed = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                changed.Invoke(value);
            }
        }

        public ToggleEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        internal override void Press()
        {
            isOn = !isOn;
        }

        internal override void ResetState(GameObject owner)
        {
            base.ResetState(owner);
            changed = (ToggleEvent)changed.Copy();
        }
    }
}
