// Stand-in for the Unity engine's Slider: its value only.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] private float sliderValue;

        public float value
        {
            get => sliderValue;
            set => sliderValue = value;
        }
    }
}
