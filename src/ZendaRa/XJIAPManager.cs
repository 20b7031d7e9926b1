using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

namespace ZendaRa
{
	[Serializable]
	public class IapProduct {

		public string id;
		public string iapKey;

		[HideInInspector]
		public float price;
		[HideInInspector]
		public string priceTag = "?";
	}

	public class XJIAPManager : MonoBehaviour, IStoreListener{
		
		public static XJIAPManager Instance;

		IStoreController controller;
		IExtensionProvider extensions;

		private List<IapProduct> iapProductDataList;
		private Dictionary<string, IapProduct> iapIdProductDataDictionary;
		private Dictionary<string, IapProduct> iapKeyToProductDataDictionary;
		private Dictionary<string, string> iapKeyToIapIdDictionary;

		void Awake ()
		{
			Instance = this;
		}

		void OnDestroy(){
			Instance = null;
		}

		void Start ()
		{
			if (IsInitialized ()) {
				return;
			}

			var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

			iapProductDataList = ZendaRaData.Instance.iapProductDataList;
			iapIdProductDataDictionary = ZendaRaData.Instance.iapProductDataDictionary;
			iapKeyToProductDataDictionary = iapProductDataList.ToDictionary (dd => dd.iapKey, dd => dd);
			iapKeyToIapIdDictionary = iapProductDataList.ToDictionary (dd => dd.iapKey, dd => dd.id);
			for (int i = 0; i < iapProductDataList.Count; i++) {
				var vd = iapProductDataList [i];
				builder.AddProduct (vd.iapKey, ProductType.Consumable, new IDs () {
					{ vd.iapKey, GooglePlay.Name },
					{ vd.iapKey, MacAppStore.Name }
				});
			}
			UnityPurchasing.Initialize (this, builder);
		}

		public void BuyProduct(string productId)
		{
			// If Purchasing has been initialized ...
			if (IsInitialized())
			{
				// ... look up the Product reference with the general product identifier and the Purchasing 
				// system's products collection.
				Product product = controller.products.WithID(iapIdProductDataDictionary[productId].iapKey);

				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase)
				{
					Debugx.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

					// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
					// asynchronously.
					controller.InitiatePurchase(product);
				}
				// Otherwise ...
				else
				{
					// ... report the product look-up failure situation  
					Debugx.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			// Otherwise ...
			else
			{
				// ... report the fact Purchasing has not succeeded initializing yet.
				Debugx.Log("BuyProductID FAIL. Not initialized.");
			}
		}

		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			this.controller = controller;
			this.extensions = extensions;
		

			foreach (Product target in controller.products.all) {
				if (iapKeyToProductDataDictionary.ContainsKey (target.definition.id)) {
					var id = iapKeyToProductDataDictionary [target.definition.id];
					id.price = (float)target.metadata.localizedPrice;
					id.priceTag = target.metadata.localizedPriceString;
				} else {
					Debugx.LogError ("iap product List not contain this key:" + target.definition.id);
				}
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
				// Fetch the Apple store-specific subsystem.
				var apple = extensions.GetExtension<IAppleExtensions> ();
				// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
				// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
				apple.RestoreTransactions ((bool result) => {
					// The first phase of restoration. If no more responses are received on ProcessPurchase then 
					// no purchases are available to be restored.
					Debugx.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});
			} else {
				// We are not running on an Apple device. No work is necessary to restore purchases.
				Debugx.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}

		public void OnInitializeFailed (InitializationFailureReason error)
		{
		}

		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
		{
			var key = iapKeyToIapIdDictionary [e.purchasedProduct.definition.id];
			Singleton<XJEventManager>.Instance.PostNotification("iap_event", this, new IapEventArgs(true, key));
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed (Product product, PurchaseFailureReason p)
		{
			Singleton<XJEventManager>.Instance.PostNotification("iap_event", this, new IapEventArgs(false, iapKeyToIapIdDictionary[product.definition.id]));
		}

		private bool IsInitialized ()
		{
			return controller != null && extensions != null;
		}
	}
}
