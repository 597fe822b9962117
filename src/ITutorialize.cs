/// <summary>
/// Takes the same arguments as GameTutorialManager.OnTutorialize: the food, the slot, and whether
/// the tutorial is on.
/// </summary>
public interface ITutorialize
{
    void StartOrEndTutorial(FoodTypeData foodType, SlotType slotType, bool condition);
}
