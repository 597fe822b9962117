// Stand-in for the Unity engine's Toggle: setting isOn to a new value raises onValueChanged, as in the engine.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        [SerializeField] private bool isOnValue;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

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
