/*
 * Builds the in-app purchase catalogue for Unity IAP. Each short name gets a shared identifier
 * prefix, and the resulting string is used as both the generic id and the store-specific id of a
 * ProductDefinition.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class ELRIRIO_Products {

	private List<ProductDefinition> productList;

	public string GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public ELRIRIO_Products()
	{
		string elririoString = "com.lanmetia.boopthesnoot.";

		string[] consumables = new string[] {"star1","star2","star3","star4","unlockallcharacters","star5"};
		
		string[] nonConsumables = new string[] {"removeads","teamboop"};
		
		// Consumables are added first and non-consumables after them, so the list order follows
		// the two arrays.
		productList = new List<ProductDefinition>();

		for( int i = 0; i < consumables.Length; i++ )
		{
			string productId = elririoString + consumables[i];	
			ProductDefinition newProd = new ProductDefinition(productId, productId, ProductType.Consumable);
			productList.Add(newProd);
		}

		for( int i = 0; i < nonConsumables.Length; i++ )
		{
			string productId = elririoString + nonConsumables[i];	
			ProductDefinition newProd = new ProductDefinition(productId, productId, ProductType.NonConsumable);
			productList.Add(newProd);
		}

	}

	/// <summary>
	/// Returns the list built in the constructor itself, not a copy, so callers see one shared
	/// list.
	/// </summary>
	public List<ProductDefinition> ProductList
	{
		get
		{
			return productList;
		}
	}

}
