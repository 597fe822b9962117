using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A customer's seat: the customer walks in, shows its order and waits on its time bar; items
/// dropped on it that match the order are kept, and a fully served customer leaves the level's
/// earnings and a tip on the paired TipCell. The seat stays taken until the tip is taken.
/// </summary>
public class CustomerCell : DragAndDropCell
{
    // One tip visual per level; the level grows with the share of waiting time left.
    private const int TIP_LEVELS = 4;
    private const float WALK_TIME = 1f;

    public float customerWaitingTime = 40f;

    private TipCell tipCell;
    private bool isCellAvailable = true;
    private GameObject customer;
    private int customerPrefabIndex;
    private TimeBar timeBar;
    private Vector3 entryPosition;
    private readonly List<DragAndDropItem> orderItems = new List<DragAndDropItem>();
    private int earnings;
    private float waitingTimeLeft;
    private bool isWaiting;
    private bool isLeaving;
    private Coroutine customerRoutine;

    public TipCell TipCell
    {
        get { return tipCell; }
        set
        {
            tipCell = value;
            tipCell.LinkedCustomerCell = this;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GamePlayController.OnResetGameMechanics += ResetCell;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GamePlayController.OnResetGameMechanics -= ResetCell;
    }

    public bool IsCellAvailable()
    {
        return isCellAvailable;
    }

    public void CallNewCustomer(CustomerData customerData)
    {
        isCellAvailable = false;
        GamePlayController controller = GamePlayController.Instance;

        // A look not already seated is taken when there is one.
        List<int> freeIndexes = new List<int>();
        for (int i = 0; i < controller.CustomerPrefabs.Count; i++)
        {
            if (!controller.UsedPrefabIndexes.Contains(i))
            {
                freeIndexes.Add(i);
            }
        }
        customerPrefabIndex = freeIndexes.Count > 0 ? freeIndexes[Random.Range(0, freeIndexes.Count)] : Random.Range(0, controller.CustomerPrefabs.Count);
        controller.UsedPrefabIndexes.Add(customerPrefabIndex);

        customer = MF_AutoPool.Spawn(controller.CustomerPrefabs[customerPrefabIndex]);
        customer.transform.SetParent(rootTransform, false);
        controller.ChangeCustomerCount();
        timeBar = customer.GetComponentInChildren<TimeBar>();
        List<CustomerCreationArea> areas = controller.CustomerCreationAreas;
        entryPosition = areas[Random.Range(0, areas.Count)].transform.position;
        customerRoutine = StartCoroutine(CustomerRoutine(customerData));
    }

    private IEnumerator CustomerRoutine(CustomerData customerData)
    {
        yield return Walk(entryPosition, rootTransform.position);
        CreateTheOrder(customerData);
        earnings = 0;
        isWaiting = true;
        waitingTimeLeft = customerWaitingTime;
        while (waitingTimeLeft > 0f)
        {
            timeBar.SetTime(waitingTimeLeft, customerWaitingTime);
            yield return null;
            // Customers keep their patience while the tutorial holds the clock.
            if (!GamePlayController.Instance.TutorialManager.IsTutorialActive)
            {
                waitingTimeLeft -= Time.deltaTime;
            }
        }
        timeBar.SetTime(0f, customerWaitingTime);
        WalkCustomerOutOfTheScene();
    }

    private IEnumerator Walk(Vector3 from, Vector3 to)
    {
        for (float time = 0f; time < WALK_TIME; time += Time.deltaTime)
        {
            customer.transform.position = Vector3.Lerp(from, to, time / WALK_TIME);
            yield return null;
        }
        customer.transform.position = to;
    }

    /// <summary>
    /// Each ordered item is its first food type, with the rest placed on it (a plate and its food).
    /// </summary>
    private void CreateTheOrder(CustomerData customerData)
    {
        orderItems.Clear();
        foreach (ItemData itemData in customerData.AcceptedItems)
        {
            DragAndDropItem orderItem = null;
            foreach (FoodTypeData foodType in itemData.NewItemTypesEnum)
            {
                GamePlayController.Instance.SpawnNewPool(foodType);
                DragAndDropItem item = GamePlayController.Instance.SpawnNewItem(foodType).GetComponentInChildren<DragAndDropItem>();
                if (orderItem == null)
                {
                    orderItem = item;
                    ArrangeTransformSettings(item.RootTransform, customer.transform);
                    item.CreatedInCustomerOrderJobs();
                    item.SetScaleToCustomerRatio();
                }
                else
                {
                    orderItem.RootTransform.GetComponentInChildren<PlateCell>().PlaceTheItem(item, isDragged: false);
                }
            }
            LockOnCustomer(orderItem);
            orderItems.Add(orderItem);
        }
    }

    /// <summary>
    /// Items on a customer can be neither picked up nor dropped on.
    /// </summary>
    private static void LockOnCustomer(DragAndDropItem item)
    {
        item.MakeRaycast(false);
        item.RaycastLock = true;
        foreach (PlateCell plateCell in item.RootTransform.GetComponentsInChildren<PlateCell>())
        {
            plateCell.MakeRaycast(makeIt: false);
            plateCell.RaycastLock = true;
        }
    }

    /// <summary>
    /// Pooled plates come back to the kitchen, so their cells take drops again.
    /// </summary>
    private static void Release(DragAndDropItem item)
    {
        foreach (PlateCell plateCell in item.RootTransform.GetComponentsInChildren<PlateCell>())
        {
            plateCell.RaycastLock = false;
        }
        // Off the customer, which is pooled too and would hide the item when it is next spawned.
        item.RootTransform.SetParent(null, false);
        item.RemoveTheItem();
    }

    public override bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        int index = isWaiting ? orderItems.FindIndex(orderItem => draggedItem.Equals(orderItem)) : -1;
        if (index < 0)
        {
            return false;
        }
        DragAndDropItem ordered = orderItems[index];
        orderItems.RemoveAt(index);
        earnings += draggedItem.GetPriceOfTheItem();

        ArrangeTransformSettings(draggedItem.RootTransform, customer.transform);
        draggedItem.CreatedInCustomerOrderJobs();
        draggedItem.SetScaleToCustomerRatio();
        LockOnCustomer(draggedItem);
        draggedItem.OnPlaceItemSound();
        DragAndDropItem.isDropped = true;
        Release(ordered);

        if (orderItems.Count == 0)
        {
            OnCustomerServed();
        }
        return true;
    }

    private void OnCustomerServed()
    {
        int tipLevel = Mathf.Min(TIP_LEVELS - 1, Mathf.FloorToInt(waitingTimeLeft / customerWaitingTime * TIP_LEVELS));
        tipCell.InGameEarnings = earnings;
        tipCell.SetPriceAndActivate(tipLevel);
        GamePlayController.Instance.CustomersServed++;
        WalkCustomerOutOfTheScene();
    }

    public void WalkCustomerOutOfTheScene()
    {
        if (customer == null || isLeaving)
        {
            return;
        }
        if (customerRoutine != null)
        {
            StopCoroutine(customerRoutine);
        }
        isWaiting = false;
        isLeaving = true;
        StartCoroutine(WalkOut());
    }

    private IEnumerator WalkOut()
    {
        yield return Walk(customer.transform.position, entryPosition);
        RemoveTheCustomer();
        // A tip left on the table keeps the seat until it is taken.
        isCellAvailable = !tipCell.IsActive;
    }

    private void RemoveTheCustomer()
    {
        foreach (DragAndDropItem item in customer.GetComponentsInChildren<DragAndDropItem>())
        {
            if (item.RootTransform.parent == customer.transform)
            {
                Release(item);
            }
        }
        orderItems.Clear();
        MF_AutoPool.Despawn(customer);
        GamePlayController.Instance.UsedPrefabIndexes.Remove(customerPrefabIndex);
        customer = null;
        isWaiting = false;
        isLeaving = false;
    }

    public void ChangeCellAvailabilityFromTip()
    {
        isCellAvailable = customer == null;
    }

    private void ResetCell()
    {
        StopAllCoroutines();
        if (customer != null)
        {
            RemoveTheCustomer();
        }
        isCellAvailable = true;
    }
}
