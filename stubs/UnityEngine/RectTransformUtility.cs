// Stand-in for the Unity engine's RectTransformUtility: with screen and world coordinates the same, a local point is
// the screen point less the rectangle's position.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return worldPoint;
        }
    }
}
