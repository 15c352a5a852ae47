using UnityEngine;

/// <summary>
/// On each store button: the id of the product it buys.
/// </summary>
public class PurchaseButton : MonoBehaviour
{
    public string purchaseID;
}
