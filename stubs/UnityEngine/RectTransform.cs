// Stand-in for the Unity engine's RectTransform: a Transform with a size. Its rect is centred on its position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        [SerializeField] private Vector2 size;

        public Vector2 sizeDelta
        {
            get => size;
            set => size = value;
        }

        public Rect rect => new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float length)
        {
            size = axis == Axis.Horizontal ? new Vector2(length, size.y) : new Vector2(size.x, length);
        }
    }
}
