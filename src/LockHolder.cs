/*
 * Shows one of three optional child images, "Lock", "Unlock" or "Done", to mark an item's state.
 * Each public method activates one image and hides the other two, and Awake starts in the unlocked
 * state. Missing children are skipped, so any subset of the three may exist.
 */
using UnityEngine;

public class LockHolder : MonoBehaviour
{
    private GameObject lockImage;
    private GameObject unlockImage;
    private GameObject doneImage;

    public LockHolder()
    {
    }

    private void Awake()
    {
        // Find with a plain name searches direct children only, so the images must sit right under
        // this object.
        if (transform.Find("Lock") != null)
        {
            lockImage = transform.Find("Lock").gameObject;
        }
        if (transform.Find("Unlock") != null)
        {
            unlockImage = transform.Find("Unlock").gameObject;
        }
        if (transform.Find("Done") != null)
        {
            doneImage = transform.Find("Done").gameObject;
        }
        UnlockTheItem();
    }

    public void LockTheItem()
    {
        SetAsActive(lockImage, true);
        SetAsActive(unlockImage, false);
        SetAsActive(doneImage, false);
    }

    public void UnlockTheItem()
    {
        SetAsActive(lockImage, false);
        SetAsActive(unlockImage, true);
        SetAsActive(doneImage, false);
    }

    public void SetCompletedTheItem()
    {
        SetAsActive(lockImage, false);
        SetAsActive(unlockImage, false);
        SetAsActive(doneImage, true);
    }

    /// <summary>
    /// The null check lets a state switch work even when its image child is absent.
    /// </summary>
    private void SetAsActive(GameObject target, bool condition)
    {
        if (target != null)
        {
            target.SetActive(condition);
        }
    }
}
