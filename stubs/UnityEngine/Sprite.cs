// Stand-in for the Unity engine's Sprite: a named image asset; the host may make one with new Sprite { name = ... }.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
        }
    }
}
