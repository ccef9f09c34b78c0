using UnityEngine;

/// <summary>
/// A card of the card shop. Buying it asks the store for its product: "MONEYBALL", "10CREDITS" or
/// "25CREDITS".
/// </summary>
public class CardObject : MonoBehaviour {

	public delegate void Purchase (string product);
	public static event Purchase PurchaseIAP;

	public string productName;
	public GameObject[] itemsToUnlock;

	public void buyCard () {
		PurchaseIAP (productName);
	}
}
