using System;

/// <summary>
/// A customer's seat: takes the dropped items of the customer's order and owns the paired TipCell.
/// </summary>
public class CustomerCell : DragAndDropCell
{
    private TipCell tipCell;
    private bool isCellAvailable = true;

    public TipCell TipCell
    {
        get { return tipCell; }
        set
        {
            tipCell = value;
            tipCell.LinkedCustomerCell = this;
        }
    }

    public bool IsCellAvailable()
    {
        return isCellAvailable;
    }

    public void CallNewCustomer(CustomerData customerData)
    {
        throw new NotImplementedException("issue 6");
    }

    public override bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        throw new NotImplementedException("issue 6");
    }

    public void WalkCustomerOutOfTheScene()
    {
        throw new NotImplementedException("issue 6");
    }

    public void ChangeCellAvailabilityFromTip()
    {
        throw new NotImplementedException("issue 6");
    }
}
