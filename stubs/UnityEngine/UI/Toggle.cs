// Stand-in for the Unity engine's Toggle: setting isOn to a new value raises onValueChanged, as in the engine.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool isOnValue;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue != value)
                {
                    isOnValue = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
