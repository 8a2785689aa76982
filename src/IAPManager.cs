/*
 * Connects to the Android in-app billing plugin, sells four consumable gem packs and credits gems
 * after a purchase. Awake registers the pack SKUs and starts loading the store. A successful
 * billing setup marks the manager connected and requests product details, and when retrieval
 * succeeds every purchase still in the inventory is consumed. A successful purchase event adds a
 * fixed number of permanent gems for its SKU, then consumes that SKU so it can be bought again.
 * Purchase requests are ignored until billing setup has succeeded.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour {

	const string STARTER_PACK = "starter_pack";
	const string PRO_PACK = "pro_pack";
	const string EXPERT_PACK = "expert_pack";
	const string MASTER_PACK = "master_pack";

	/// <summary>
	/// Set only by a successful billing setup; while it is false, PurchaseProduct does nothing.
	/// </summary>
	private bool isConnected = false;
	private static Dictionary<string, int> pa;

	void Awake() {
		
		var inv = SA_Singleton<AndroidInAppPurchaseManager>.instance;

		//adding consumable items SKUs
		inv.addProduct(STARTER_PACK);
		inv.addProduct(PRO_PACK);
		inv.addProduct(EXPERT_PACK);
		inv.addProduct(MASTER_PACK);

		//requesting SKUs data and purchase information from the store.
		inv.loadStore();
	}

	void OnEnable() {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
	}
		
	void OnDisable() {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_product_purchased", OnProductPurchased);
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
	}
	
	void OnBillingConnected(BillingResult result) {
		if(result.isSuccess) {
			isConnected = true;
			//Store connection is successful. Next we loading product and customer purchasing details
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
		}
	}

	void OnRetrieveProductsFinised(BillingResult result) {
		Debug.Log("Retrieved products!");
		
		if(result.isSuccess) {
			Debug.Log("Success!");
			// Consumes each owned item so consumable packs left in the inventory can be bought
			// again; no gems are credited on this path.
			foreach(GooglePurchaseTemplate purchase in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases) {
				Debug.Log("Consuming: " + purchase.SKU);
				SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);
			}
		}
	}
	
	//Product is Succsessfuly purchased
	void OnProductPurchased(UnionAssets.FLE.CEvent e) {
		BillingResult result = e.data as BillingResult;
		
		if(result.isFailure) {
			return; //Purchase Failed. Please try agin later
		}
		
		//Product was successfully purchased you can unlock content now
		GooglePurchaseTemplate gPurchase = result.purchase;
		
		string sku = gPurchase.SKU;
		// Gem amounts per SKU: starter 100, pro 250, expert 800, master 2000. An unknown SKU adds
		// nothing but is still consumed below.
		if(sku == STARTER_PACK) {
			GemManager.instance.AddGemsPermanent(100);
		}
		else if(sku == PRO_PACK) {
			GemManager.instance.AddGemsPermanent(250);
		}
		else if(sku == EXPERT_PACK) {
			GemManager.instance.AddGemsPermanent(800);
		}
		else if(sku == MASTER_PACK) {
			GemManager.instance.AddGemsPermanent(2000);
		}

		SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(sku);
	}

	/// <summary>
	/// UI button entry points, each passing one pack SKU to PurchaseProduct.
	/// </summary>
	public void Buy200Gems() {
		PurchaseProduct(STARTER_PACK);
	}

	public void Buy500Gems() {
		PurchaseProduct(PRO_PACK);
	}

	public void Buy2000Gems() {
		PurchaseProduct(EXPERT_PACK);
	}

	public void Buy5000Gems() {
		PurchaseProduct(MASTER_PACK);
	}

	void PurchaseProduct(string sku) {
		if (isConnected) {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(sku);
		}
	}
}
