// Stand-in for the in-app store (UnityEngine.Purchasing): not the store. Initialize hands the
// listener the products it was given; every purchase is answered unpaid (PaymentDeclined), and
// nothing here ever completes one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductDefinition
	{
		public ProductDefinition (string id, ProductType type) { this.id = id; this.type = type; }
		public string id { get; }
		public ProductType type { get; }
	}

	public class Product
	{
		public Product (ProductDefinition definition) { this.definition = definition; }
		public ProductDefinition definition { get; }
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection (List<Product> all) { this.all = all; }
		public Product WithID (string id) { return all.FirstOrDefault (p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs (Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; }
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T> () where T : IStoreExtension;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule (); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product> ();
		public static ConfigurationBuilder Instance (StandardPurchasingModule module) { return new ConfigurationBuilder (); }

		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			products.Add (new Product (new ProductDefinition (id, type)));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store (listener, new ProductCollection (builder.products));
			listener.OnInitialized (store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public Store (IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
			public ProductCollection products { get; }

			public void InitiatePurchase (Product product)
			{
				Debug.Log ("store: " + product.definition.id + " not paid");
				listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T> () where T : IStoreExtension { return (T)(object)this; }

			/// <summary>Nothing was ever bought here, so there is nothing to restore.</summary>
			public void RestoreTransactions (Action<bool> callback) { callback (true); }
		}
	}
}
