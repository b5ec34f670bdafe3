// Stand-in for Unity's UI, events and event system, not Unity itself: the widgets and events
// that the game's scripts call, written from those calls. Nothing is drawn; Engine.Click plays a
// pointer's click on a widget.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => this.listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in this.listeners.ToList())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => this.listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in this.listeners.ToList())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public bool IsActive() => this.isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return this.m_Color; }
            set { this.m_Color = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return this.m_Text; }
            set { this.m_Text = value ?? string.Empty; }
        }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Filled,
        }

        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public Graphic targetGraphic;
        public SpriteState spriteState;

        public bool interactable
        {
            get { return this.m_Interactable; }
            set { this.m_Interactable = value; }
        }

        /// <summary>
        /// The target graphic defaults to the object's own.
        /// </summary>
        protected override void Awake()
        {
            if (this.targetGraphic == null)
                this.targetGraphic = this.GetComponent<Graphic>();
        }

        public virtual bool IsInteractable() => this.m_Interactable;

        /// <summary>
        /// The pointer handlers are empty here, so entering or pressing changes no color or sprite,
        /// whereas Unity's Selectable updates its transition state on these events.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (this.IsActive() && this.IsInteractable())
                this.onClick.Invoke();
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField]
        private bool m_IsOn = true;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>
        /// onValueChanged fires only on a change.
        /// </summary>
        public bool isOn
        {
            get { return this.m_IsOn; }
            set
            {
                if (this.m_IsOn == value)
                    return;
                this.m_IsOn = value;
                this.onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (this.IsActive() && this.IsInteractable())
                this.isOn = !this.isOn;
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class InputField : Selectable
    {
        [SerializeField]
        private string m_Text = string.Empty;

        /// <summary>
        /// Nothing in this stub raises onEndEdit, whereas Unity's InputField fires it when editing
        /// ends.
        /// </summary>
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get { return this.m_Text; }
            set { this.m_Text = value ?? string.Empty; }
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }
    }
}
