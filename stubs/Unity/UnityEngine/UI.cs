// Stand-in for Unity's UI, events and event system: the components hold their values and raise
// their events as Unity does; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        /// <summary>A listener that takes no argument, as the scene's hooks are.</summary>
        internal abstract void AddCall(Action call);
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        internal override void AddCall(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) { listeners.Add(call); }
        internal override void AddCall(Action call) { listeners.Add(_ => call()); }
        public void Invoke(T0 arg) { foreach (Action<T0> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string value = "";

        /// <summary>A null text reads back as "", as in Unity.</summary>
        public string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Animator animator { get { return GetComponent<Animator>(); } }
        /// <summary>
        /// This reads the Image on the same object. Unity's Selectable.image returns targetGraphic
        /// as an Image instead.
        /// </summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        string value = "";
        int caret;

        public ContentType contentType = ContentType.Standard;
        public InputType inputType = InputType.Standard;
        public int characterLimit;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnValidateInput onValidateInput;
        /// <summary>The label that shows the text; a Text on the same object when unset.</summary>
        public Text textComponent;
        public bool isFocused { get; private set; }

        /// <summary>A changed text raises onValueChanged, as in Unity.</summary>
        public string text
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (v == this.value) return;
                this.value = v;
                Text label = textComponent ?? gameObject?.FindComponent(typeof(Text)) as Text;
                if (label != null) label.text = v;
                onValueChanged.Invoke(v);
            }
        }

        public int caretPosition
        {
            get { return Math.Max(0, Math.Min(caret, value.Length)); }
            set { caret = value; }
        }

        /// <summary>The text as typing leaves it: within the limit, the caret after it.</summary>
        public void Type(string typed)
        {
            if (characterLimit > 0 && typed.Length > characterLimit) typed = typed.Substring(0, characterLimit);
            caret = typed.Length;
            text = typed;
            onEndEdit.Invoke(text);
        }

        public void ActivateInputField() { isFocused = true; }
        /// <summary>
        /// The body is empty here. In Unity this rebuilds the label, while here the text setter has
        /// already written the label.
        /// </summary>
        public void ForceLabelUpdate() { }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float min, max = 1, current;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public float value { get { return current; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }

        int current;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get { return current; }
            // Any int is kept and raised here. Unity's Dropdown clamps the value to its option
            // range and ignores the set while it has no options, and this stub has no options at
            // all.
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        float current;
        public ScrollEvent onValueChanged = new ScrollEvent();

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, 0, 1);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
