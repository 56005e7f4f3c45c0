// Stands in for the store's developer console: product prices, and a test's payment for the next purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class StoreConsole
	{
		private class Price { public decimal amount; public string currency; }

		private static readonly Dictionary<string, Price> prices = new Dictionary<string, Price>();
		private static bool payNext;
		private static int receiptCount;
		internal static readonly Dictionary<string, Security.IPurchaseReceipt> issued = new Dictionary<string, Security.IPurchaseReceipt>();

		// Records each "store: ..." line, without the prefix.
		public static List<string> Log = new List<string>();

		// The price the store reports for a product from the next initialization on.
		public static void SetPrice(string productId, decimal price, string isoCurrencyCode)
		{
			prices[productId] = new Price { amount = price, currency = isoCurrencyCode };
		}

		// Tests only: the next purchase is paid, with a receipt the validator accepts.
		public static void PayNextPurchase()
		{
			payNext = true;
		}

		// Clears prices, payment, issued receipts, unanswered purchases and the log.
		public static void Reset()
		{
			prices.Clear();
			payNext = false;
			issued.Clear();
			Log.Clear();
			StoreRunner.Clear();
		}

		internal static bool TakePayment()
		{
			bool paid = payNext;
			payNext = false;
			return paid;
		}

		internal static Product MakeProduct(ProductDefinition definition)
		{
			Price p;
			if (!prices.TryGetValue(definition.id, out p)) p = new Price { amount = 0m, currency = "USD" };
			return new Product {
				definition = definition,
				metadata = new ProductMetadata {
					localizedPrice = p.amount,
					isoCurrencyCode = p.currency
				}
			};
		}

		internal static string IssueReceipt(string productId)
		{
			receiptCount++;
			string transactionId = "standin-" + receiptCount;
			string receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + transactionId + "\",\"ProductID\":\"" + productId + "\"}";
			issued[receipt] = new Security.StandInReceipt(productId, DateTime.UtcNow, transactionId);
			return receipt;
		}

		internal static void Print(string line)
		{
			Log.Add(line);
			Console.WriteLine("store: " + line);
		}
	}
}
