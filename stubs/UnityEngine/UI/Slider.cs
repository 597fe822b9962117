// Stand-in for the Unity engine's Slider: its value only.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        [SerializeField] private float sliderValue;

        public float value
        {
            get => sliderValue;
            set => sliderValue = value;
        }
    }
}
