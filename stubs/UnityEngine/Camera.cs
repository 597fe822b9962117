// Stand-in for the Unity engine's Camera: screen and world coordinates are the same, as nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
