// Stand-in for the Unity engine's Button: the host presses it with onClick.Invoke().
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => clicked;
            set => clicked = value;
        }
    }
}
