/// <summary>
/// Sprite loop of a cooking item: the same loop as LavasAnimator.
/// </summary>
public class CookingSpriteAnimator : LavasAnimator
{
}
