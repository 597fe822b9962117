// Stand-in for the Unity engine's InputField: setting text to a new value raises onValueChanged, as in the engine.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string textValue = "";
        [SerializeField] private OnChangeEvent changed = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get => changed;
            set => changed = value;
        }

        public string text
        {
            get => textValue;
            set
            {
                value ??= "";
                if (textValue != value)
                {
                    textValue = value;
                    changed.Invoke(value);
                }
            }
        }
    }
}
