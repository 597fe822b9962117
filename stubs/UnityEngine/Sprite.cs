// Stand-in for the Unity engine's Sprite: a named image asset; the host may make one with new Sprite { name = ... }.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = texture?.name ?? "" };
        }
    }
}
