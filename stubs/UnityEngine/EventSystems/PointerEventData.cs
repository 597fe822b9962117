// Stand-in for the Unity engine's PointerEventData: where the pointer is.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }
}
