// Stands in for Unity IAP (UnityEngine.Purchasing): a store whose prices and payments the host controls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;

		/// <summary>
		/// The product type is dropped in this stub, unlike Unity IAP, whose ProductDefinition
		/// keeps it in its type field.
		/// </summary>
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class ProductMetadata
	{
		public decimal localizedPrice;
		public string isoCurrencyCode;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public string receipt;
	}

	public class ProductCollection
	{
		public Product[] all;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;

		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return instance; }
	}

	public interface IStoreConfiguration { }

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		private readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules are ignored in this stub, whereas Unity IAP builds the configuration
			// from them.
			return new ConfigurationBuilder();
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)googlePlay;
		}

		public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
		{
			this.products.AddRange(products);
			return this;
		}

		private class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			/// <summary>
			/// Does nothing with the key in this stub, unlike Unity IAP, which uses it to check
			/// Google Play purchases.
			/// </summary>
			public void SetPublicKey(string key) { }
		}
	}

	public static class UnityPurchasing
	{
		// Answers at once: OnInitialized with every product at its StoreConsole price, or NoProductsAvailable.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0) {
				StoreConsole.Print("no products, initialization failed");
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var all = new Product[builder.products.Count];
			for (int i = 0; i < all.Length; i++) all[i] = StoreConsole.MakeProduct(builder.products[i]);
			StoreConsole.Print("initialized with " + all.Length + " products");
			var store = new StandInStore(listener, all);
			listener.OnInitialized(store, store);
		}
	}

	internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		private readonly IStoreListener listener;
		private readonly ProductCollection collection;

		public StandInStore(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			collection = new ProductCollection { all = all };
		}

		public ProductCollection products { get { return collection; } }

		// The answer comes on the next frame, as a real store's does.
		public void InitiatePurchase(Product product)
		{
			bool paid = StoreConsole.TakePayment();
			StoreRunner.Later(() => {
				if (paid) {
					product.receipt = StoreConsole.IssueReceipt(product.definition.id);
					StoreConsole.Print("purchase of " + product.definition.id + " paid");
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				} else {
					StoreConsole.Print("purchase of " + product.definition.id + " not paid");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			});
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		// No purchase is ever deferred here.
		public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

		/// <summary>
		/// Always answers true with nothing restored in this stub, unlike Unity IAP on Apple
		/// platforms, which first replays each earlier purchase through ProcessPurchase.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			StoreConsole.Print("restore transactions");
			if (callback != null) callback(true);
		}
	}

	// Delivers the store's answers during the frame loop.
	internal class StoreRunner : MonoBehaviour
	{
		private static readonly Queue<Action> pending = new Queue<Action>();
		private static StoreRunner runner;

		internal static void Later(Action action)
		{
			if (runner == null) {
				pending.Clear();
				var go = new GameObject("IAPUtil");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<StoreRunner>();
			}
			pending.Enqueue(action);
		}

		internal static void Clear() { pending.Clear(); }

		void Update()
		{
			while (pending.Count > 0) pending.Dequeue()();
		}
	}
}
