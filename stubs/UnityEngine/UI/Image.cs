// Stand-in for the Unity engine's Image: the sprite shown and how much of it is filled.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private Sprite spriteValue;
        [SerializeField] private float fillAmountValue = 1f;
        [SerializeField] private bool preserveAspectValue;

        public Sprite sprite
        {
            get => spriteValue;
            set => spriteValue = value;
        }

        public float fillAmount
        {
            get => fillAmountValue;
            set => fillAmountValue = Mathf.Clamp01(value);
        }

        public bool preserveAspect
        {
            get => preserveAspectValue;
            set => preserveAspectValue = value;
        }
    }
}
