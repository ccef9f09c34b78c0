/*
 * Sets up Unity IAP with two consumable credit packs and one non-consumable unlock, and starts
 * purchases when CardObject.PurchaseIAP fires. The store controller and extension provider are
 * static and filled in by OnInitialized, so purchases and restores do nothing until initialization
 * succeeds. ProcessPurchase grants credit through AddCredit or unlocks the first item of the
 * moneyball card. It then raises PurchaseComplete with the same label that BuyProduct accepts.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class UnityIAP : MonoBehaviour, IStoreListener
{
	//store event for finishing purchase
	public delegate void IAPResult (string result);
	public static event IAPResult PurchaseComplete;
	public static event IAPResult PurchaseFailed;

	//store event for unlocking cards
	public delegate void ItemUnlocked (string parentName);
	public static event ItemUnlocked itemUnlocked;

	//store event for rewarded consumables
	public delegate void ConsumableIAP(int amount);
	public static event ConsumableIAP AddCredit;


	/// <summary>
	/// Static, so Start in a later instance finds the existing controller and skips initializing
	/// again.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	private static string kProductID10Credits = "com.torvotro.hardwoodrivals.10credits";
	private static string kProductID25Credits = "com.torvotro.hardwoodrivals.25credits";
	private static string kProductIDMoneyball = "com.torvotro.hardwoodrivals.moneyball";

	public CardObject moneyball;


	void OnEnable()
	{
		CardObject.PurchaseIAP += BuyProduct;
	}

	void OnDisable()
	{
		CardObject.PurchaseIAP -= BuyProduct;
	}

	void Start()
	{
		if (m_StoreController == null)
			InitializePurchasing ();
	}

	public void InitializePurchasing() 
	{
		if (IsInitialized())
			return;

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct (kProductID10Credits, ProductType.Consumable);
		builder.AddProduct (kProductID25Credits, ProductType.Consumable);
		builder.AddProduct(kProductIDMoneyball, ProductType.NonConsumable);

		UnityPurchasing.Initialize (this, builder);
	}

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyProduct(string product)
	{
		// Maps the labels "MONEYBALL", "10CREDITS" and "25CREDITS" to store ids; any other string
		// is ignored.
		if (product == "MONEYBALL")
			BuyProductID (kProductIDMoneyball);
		else if (product == "10CREDITS")
			BuyProductID (kProductID10Credits);
		else if (product == "25CREDITS")
			BuyProductID (kProductID25Credits);
	}

	private void BuyProductID(string productId)
	{
		if (IsInitialized()) 
		{
			Product product = m_StoreController.products.WithID(productId);

			// A purchase starts only if the id is in the catalog and the store reports it as
			// buyable. The result arrives later in ProcessPurchase or OnPurchaseFailed.
			if (product != null && product.availableToPurchase) 
				m_StoreController.InitiatePurchase(product);
		}
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
			return;

		// Restoring runs only on iPhone or in the macOS editor. The "purchasesRestored" flag is
		// written on the first callback and left unchanged after that.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((bool result) =>
			{
				if (!PlayerPrefs.HasKey ("purchasesRestored"))
					PlayerPrefs.SetInt ("purchasesRestored", 1);
			});
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{
		// Returning Complete tells the store the purchase is finished. An id that matches none of
		// these branches is also completed, with nothing granted.
		if (String.Equals (args.purchasedProduct.definition.id, kProductID10Credits, StringComparison.Ordinal)) 
		{
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			AddCredit (10);
			PurchaseComplete ("10CREDITS");
		}
		else if (String.Equals (args.purchasedProduct.definition.id, kProductID25Credits, StringComparison.Ordinal)) 
		{
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			AddCredit (25);
			PurchaseComplete ("25CREDITS");
		}
		else if (String.Equals (args.purchasedProduct.definition.id, kProductIDMoneyball, StringComparison.Ordinal)) 
		{
			// UnlockObject writes the flag that SaveObject checks, and itemUnlocked then passes
			// the item's parent name.
			moneyball.itemsToUnlock [0].GetComponent<SaveObject> ().UnlockObject ();
			itemUnlocked (moneyball.itemsToUnlock [0].transform.parent.name);

			PurchaseComplete ("MONEYBALL");
		}

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// The failure reason is forwarded as its enum name in text form.
		PurchaseFailed (failureReason.ToString ());
	}
}
