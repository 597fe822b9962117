/*
 * One page of the in-app menu, tagged by menuType. Each time it is enabled it switches the parent
 * HorizontalLayoutGroup off and on, which makes that group lay out its children again.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPMenuTab : MonoBehaviour
{
    public IAPMenuType menuType;
    private HorizontalLayoutGroup hLayout;

    public IAPMenuTab()
    {
    }

    private void Awake()
    {
        // GetComponentInParent also checks this object, and Awake runs before OnEnable, so hLayout
        // is set in time.
        hLayout = GetComponentInParent<HorizontalLayoutGroup>();
    }

    private void OnEnable()
    {
        hLayout.enabled = false;
        hLayout.enabled = true;
    }
}
