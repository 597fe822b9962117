// Replacement for SimpleTween's easing functions: maps tween progress 0..1 to eased progress.
namespace SimpleTween
{
    public static class Easing
    {
        public static float EaseLinear(float t)
        {
            return t;
        }
    }
}
