using UnityEngine;

/// <summary>
/// The support mail; carries the signed-in user's id so support can find the account.
/// </summary>
public class SendEmail : MonoBehaviour
{
    public string FirebaseID { get; set; }
}
