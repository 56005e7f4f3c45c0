// Stands in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): accepts only the stand-in store's receipts.
using System;

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException() { }
		public IAPSecurityException(string message) : base(message) { }
	}

	internal class StandInReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public string transactionID { get; private set; }

		public StandInReceipt(string productID, DateTime purchaseDate, string transactionID)
		{
			this.productID = productID;
			this.purchaseDate = purchaseDate;
			this.transactionID = transactionID;
		}
	}

	public class CrossPlatformValidator
	{
		// The keys are not used: the stand-in store's register of issued receipts decides.
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			IPurchaseReceipt r;
			if (unityIAPReceipt == null || !StoreConsole.issued.TryGetValue(unityIAPReceipt, out r))
				throw new IAPSecurityException("receipt not issued by this store");
			return new[] { r };
		}
	}

	// The generated key holders hold no key here.
	public class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}
}
