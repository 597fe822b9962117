// Stand-in for the Unity engine's InputField: setting text to a new value raises onValueChanged, as in the engine.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        [SerializeField] private string textValue = "";

        public UnityEvent<string> onValueChanged { get; } = new UnityEvent<string>();

        public string text
        {
            get => textValue;
            set
            {
                value ??= "";
                if (textValue != value)
                {
                    textValue = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
