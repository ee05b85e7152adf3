using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAP : MonoBehaviour, IStoreListener
{
	// Unity IAP objects
	public static IStoreController m_StoreController;          // The Unity Purchasing system.
	public static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	
	/// <summary>
	/// These ids must match the product ids configured in each store, or the products are not found
	/// at purchase time.
	/// </summary>
	public static string coins50 = "com.norrelin.connecthomes.coins50";
	public static string coins200 = "com.norrelin.connecthomes.coins200";
	public static string coins500 = "com.norrelin.connecthomes.coins500";
	public static string coins1000 = "com.norrelin.connecthomes.coins1000";
	public static string NO_ADS = "com.norrelin.connecthomes.noads";
	public static string kProductIDSubscription = "subscription";        // General handle for the subscription.
	private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

	void Start()
	{
		// The controller is static and outlives scene loads. A later IAP instance finds it set and
		// does not initialize again.
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}
	
	public void InitializePurchasing() 
	{
		if (IsInitialized())
		{
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(coins50, ProductType.Consumable);
		builder.AddProduct(coins200, ProductType.Consumable);
		builder.AddProduct(coins500, ProductType.Consumable);
		builder.AddProduct(coins1000, ProductType.Consumable);
		// NO_ADS is registered as non-consumable, so it can be restored. The coin packs are
		// consumable and can be bought repeatedly.
		builder.AddProduct(NO_ADS, ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, builder);
	}
	
	
	/// <summary>
	/// Both references are assigned together in OnInitialized, so either being null means
	/// initialization has not succeeded.
	/// </summary>
	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	
	public void BuyConsumable(string id)
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(id);
	}
	
	
	public void BuyNonConsumable()
	{
		// Buy the non-consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(NO_ADS);
	}
	
	
	public void BuySubscription()
	{
		// Buy the subscription product using its the general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDSubscription);
	}
	
	
	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}
	
	
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			// Restoring needs the extension provider, which only exists after successful
			// initialization.
			return;
		}
		
		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");
			
			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	
	
	// 
	// --- IStoreListener
	// 
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}
	
	
	/// <summary>
	/// The static references stay null here, so the next IAP instance's Start tries to initialize
	/// again.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}
	
	
	/// <summary>
	/// Returning Complete tells Unity IAP the purchase is finished, and it will not be delivered
	/// again. Each grant is therefore written to PlayerPrefs before this method returns.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, coins50, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// The amount granted is set here, not by the number in the product id. coins50 adds
			// 200, coins200 adds 440, coins500 adds 960 and coins1000 adds 2080.
			PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money")+200);
			Game.CheckAchievement("AchMoney", "Money", 200, "ACHIEVEMENT_MONEY_ID");
			GameObject.Find("MoneyLabel").GetComponent<UILabel>().text = PlayerPrefs.GetInt("Money").ToString();
			GameObject.Find("Sound").GetComponent<Sound>().PlayCoins();
			// Lets House.OnBuy tag the next house bought as paid for with purchased coins.
			Store.CoinsBuyed=true;
		}
		else if (String.Equals(args.purchasedProduct.definition.id, coins200, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money")+440);
			Game.CheckAchievement("AchMoney", "Money", 200, "ACHIEVEMENT_MONEY_ID");
			GameObject.Find("MoneyLabel").GetComponent<UILabel>().text = PlayerPrefs.GetInt("Money").ToString();
			GameObject.Find("Sound").GetComponent<Sound>().PlayCoins();
			Store.CoinsBuyed=true;
		}
		else if (String.Equals(args.purchasedProduct.definition.id, coins500, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money")+960);
			Game.CheckAchievement("AchMoney", "Money", 200, "ACHIEVEMENT_MONEY_ID");
			GameObject.Find("MoneyLabel").GetComponent<UILabel>().text = PlayerPrefs.GetInt("Money").ToString();
			GameObject.Find("Sound").GetComponent<Sound>().PlayCoins();
			Store.CoinsBuyed=true;
		}
		else if (String.Equals(args.purchasedProduct.definition.id, coins1000, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money")+2080);
			Game.CheckAchievement("AchMoney", "Money", 200, "ACHIEVEMENT_MONEY_ID");
			GameObject.Find("MoneyLabel").GetComponent<UILabel>().text = PlayerPrefs.GetInt("Money").ToString();
			GameObject.Find("Sound").GetComponent<Sound>().PlayCoins();
			Store.CoinsBuyed=true;
		}
		else if (String.Equals(args.purchasedProduct.definition.id, NO_ADS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// The PlayerPrefs key keeps the no-ads state across launches. Game.NoAd applies it to
			// the running session. An Apple restore also arrives here and sets both again.
			PlayerPrefs.SetInt("NoAd", 1);
			Game.NoAd = true;
			GameObject.Find("NoAdLabel").GetComponent<UILabel>().text = Localizations.Strings["adTurnedOff"];
			// item5 exists only while the store UI is loaded, so it is looked up before it is
			// changed.
			if(GameObject.Find("item5"))
			{
				GameObject.Find("item5").GetComponent<UISprite>().spriteName=Game.NoAd?"noads_disabled":"noads";
				GameObject.Find("item5").GetComponent<BoxCollider>().enabled = !Game.NoAd;
			}
			// btnNoAdCode records where the purchase started: 0 is store, 1 is popup and 2 is
			// settings. Any other value logs no event.
			if(Store.btnNoAdCode==0)
			{
				GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("IAP", "NoAds activated", "store", 1);
			}
			else if(Store.btnNoAdCode == 1)
			{
				GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("IAP", "NoAds activated", "popup", 1);
			}
			else if(Store.btnNoAdCode == 2)
			{
				GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("IAP", "NoAds activated", "settings", 1);
			}
			// The banner is hidden and destroyed at once, so it does not stay on screen for the
			// rest of the session.
			if(Admob.bannerView != null)
			{
				Admob.bannerView.Hide ();
				Admob.bannerView.Destroy();
			}
		}
		// Or ... a subscription product has been purchased by this user.
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Or ... an unknown product has been purchased by this user.
		else 
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}
	
	
	/// <summary>
	/// Logs the store-specific id, which can differ from the general id used in ProcessPurchase.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
		                        product.definition.storeSpecificId, failureReason));
	}
}
