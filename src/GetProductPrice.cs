/*
 * Sets the attached Text to the store price of a product whose id is the inspector value with a
 * fixed prefix added in Awake; the price is fetched again on every enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class GetProductPrice : MonoBehaviour {

    Text priceText;
    public string productId;

	void OnEnable () {
        priceText.text = GameController.instance.IapManager.GetItemPrice(productId);
    }

    void Awake()
    {
        // Awake runs before the first OnEnable, so the Text and the full product id are ready when
        // the price is read.
        priceText = gameObject.GetComponent<Text>();
        productId = "com.lanmetia.boopthesnoot." + productId;
    }
}
