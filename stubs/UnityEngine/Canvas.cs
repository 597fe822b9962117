// Stand-in for the Unity engine's Canvas: the root of a UI; only its camera reference is kept.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        [SerializeField] private Camera camera;

        public Camera worldCamera
        {
            get => camera;
            set => camera = value;
        }
    }
}
