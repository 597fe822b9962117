/// <summary>
/// Sprite loop of a one-tap slot while it prepares, like LavasAnimator.
/// </summary>
public class PickleTransformAnimator : CookingSpriteAnimator
{
}
