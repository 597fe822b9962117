using UnityEngine;

/// <summary>
/// Where a customer walks in from and out to.
/// </summary>
public class CustomerCreationArea : MonoBehaviour
{
    private void Start()
    {
        GamePlayController.Instance.CustomerCreationAreas.Add(this);
    }
}
