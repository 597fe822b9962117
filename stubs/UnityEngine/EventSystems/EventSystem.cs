// Stand-in for the Unity engine's EventSystem: RaycastAll hits every live, enabled Graphic with raycastTarget whose
// rect holds the point, topmost (last drawn, i.e. last in depth-first hierarchy order) first.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // The enabled one; the engine's scenes hold one, so one is made when none is there.
        public static EventSystem current =>
            FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.isActiveAndEnabled)
            ?? new GameObject("EventSystem").AddComponent<EventSystem>();

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<RaycastResult>();
            foreach (GameObject root in EngineHost.GameObjects.Where(g => g.transform.parent is null).ToArray())
            {
                foreach (Graphic graphic in root.GetComponentsInChildren<Graphic>())
                {
                    if (graphic.isActiveAndEnabled && graphic.raycastTarget && Contains(graphic.rectTransform, eventData.position))
                    {
                        hits.Add(new RaycastResult { gameObject = graphic.gameObject });
                    }
                }
            }
            hits.Reverse();
            raycastResults.AddRange(hits);
        }

        private static bool Contains(RectTransform rectTransform, Vector2 point)
        {
            if (rectTransform is null)
            {
                return false;
            }
            Rect rect = rectTransform.rect;
            Vector2 centre = rectTransform.position;
            return new Rect(centre.x + rect.x, centre.y + rect.y, rect.width, rect.height).Contains(point);
        }
    }
}
