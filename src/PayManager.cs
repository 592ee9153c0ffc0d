/*
 * Wraps Unity IAP for the game's store and also keeps a few persisted rating and ad counters.
 * Start registers the product catalog with UnityPurchasing when no controller exists yet. The
 * IStoreListener callbacks store the controller and extension provider in static fields, and Buy,
 * RestorePurchases and IsInitialized all check those fields. A purchase started by Buy comes back
 * through ProcessPurchase, which validates the receipt locally and, on success, passes the product
 * ID to BuySuccess. BuySuccess finds whichever screen controllers are loaded and calls their grant
 * method. The rating and ad counters are read from ObscuredPrefs in Start and written back on each
 * change.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class PayManager : MonoBehaviour, IStoreListener
{
	public delegate void BuyIAPSuccess(int type);

	/// <summary>
	/// Assigned unconditionally in Awake, so it points to the most recently awakened PayManager.
	/// </summary>
	public static PayManager Instance;

	private static bool created;

	/// <summary>
	/// Static, so it is shared by every PayManager; it stays null until OnInitialized runs, and
	/// once set, later instances skip Init in Start.
	/// </summary>
	public static IStoreController m_StoreController;

	public static IExtensionProvider m_StoreExtensionProvider;

	public const string diamond_60 = "com.starlight.superhero.fight.pay.60diamond";

	public const string diamond_300 = "com.starlight.superhero.fight.pay.300diamond";

	public const string diamond_800 = "com.starlight.superhero.fight.pay.800diamond";

	public const string coin_20000 = "com.starlight.superhero.fight.pay.20000coin";

	public const string coin_66666 = "com.starlight.superhero.fight.pay.66666coin";

	public const string coin_150000 = "com.starlight.superhero.fight.pay.150000coin";

	public const string item1Package = "com.starlight.superhero.fight.pay.item1package";

	public const string item2Package = "com.starlight.superhero.fight.pay.item2package";

	public const string item3Package = "com.starlight.superhero.fight.pay.item3package";

	public const string runePackage = "com.starlight.superhero.fight.pay.runepackage";

	public const string starterPackage = "com.starlight.superhero.fight.pay.starterpackage";

	public const string valuePackage = "com.starlight.superhero.fight.pay.valuepackage";

	public const string coindPackage = "com.starlight.superhero.fight.pay.coindpackage";

	public const string diamondPackage = "com.starlight.superhero.fight.pay.diamondpackage";

	public const string rechargeDiamond = "com.starlight.superhero.fight.pay.rechargediamond";

	public const string rechargeCoin = "com.starlight.superhero.fight.pay.rechargecoin";

	public const string hero2Package = "com.starlight.superhero.fight.pay.hero2package";

	public const string hero3Package = "com.starlight.superhero.fight.pay.hero3package";

	public const string hero4Package = "com.starlight.superhero.fight.pay.hero4package";

	public const string hero5Package = "com.starlight.superhero.fight.pay.hero5package";

	public const string epicPackage = "com.starlight.superhero.fight.pay.epicpackage";

	public const string vip = "com.starlight.superhero.fight.pay.vip";

	public const string leaderboardID = "LEADERBOARD_ID_PLACEHOLDER";

	public static bool _isInit;

	/// <summary>
	/// isRate, firstRate and countRate mirror the ObscuredPrefs keys "Rate", "FirstRate" and
	/// "CountRate". They are loaded in Start and read 0 when a key was never written.
	/// </summary>
	[Header("Rate")]
	public int isRate;

	public int firstRate;

	public int countRate;

	[Header("ADS")]
	public int countADS;

	public static event BuyIAPSuccess BuySuccessfully;

	/// <summary>
	/// DontDestroyOnLoad keeps this listener alive across scene loads, so the asynchronous store
	/// callbacks still have a live object to reach.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		// Init also checks IsInitialized, so this test only avoids building a catalog when an
		// earlier initialization has already finished.
		if (m_StoreController == null)
		{
			Init();
		}
		GetRate();
		GetCountADS();
	}

	private void GetRate()
	{
		isRate = ObscuredPrefs.GetInt("Rate");
		firstRate = ObscuredPrefs.GetInt("FirstRate");
		countRate = ObscuredPrefs.GetInt("CountRate");
	}

	public void SetRate()
	{
		isRate = 1;
		ObscuredPrefs.SetInt("Rate", 1);
	}

	public void SetFirstRate()
	{
		firstRate = 1;
		ObscuredPrefs.SetInt("FirstRate", 1);
	}

	/// <summary>
	/// Increments in memory, then persists the new value. For example, 2 becomes 3 and "CountRate"
	/// is stored as 3.
	/// </summary>
	public void SetCountRate()
	{
		countRate++;
		ObscuredPrefs.SetInt("CountRate", countRate);
	}

	public void ResetCountRate()
	{
		countRate = 0;
		ObscuredPrefs.SetInt("CountRate", 0);
	}

	public void ShowRate()
	{
		UniRate.Instance.PromptIfNetworkAvailable();
	}

	public void UserRate()
	{
		UniRate.Instance.RateIfNetworkAvailable();
	}

	private void GetCountADS()
	{
		countADS = ObscuredPrefs.GetInt("CountADS");
	}

	public void SetCountADS()
	{
		countADS++;
		ObscuredPrefs.SetInt("CountADS", countADS);
	}

	public void ResetCountADS()
	{
		countADS = 0;
		ObscuredPrefs.SetInt("CountADS", 0);
	}

	/// <summary>
	/// Builds the catalog: the sixteen currency, item, package and recharge products are Consumable
	/// and can be bought repeatedly, while the four hero packages, the epic package and vip are
	/// NonConsumable. Initialize is asynchronous, and its result arrives in OnInitialized or
	/// OnInitializeFailed.
	/// </summary>
	public void Init()
	{
		if (!IsInitialized())
		{
			ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			// These literals repeat the constants above. A changed ID must also be changed here
			// and in the BuySuccess switch, or the product will not be registered or granted.
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.60diamond", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.300diamond", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.800diamond", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.20000coin", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.66666coin", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.150000coin", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.item1package", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.item2package", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.item3package", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.runepackage", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.starterpackage", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.valuepackage", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.coindpackage", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.diamondpackage", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.rechargediamond", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.rechargecoin", ProductType.Consumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.hero2package", ProductType.NonConsumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.hero3package", ProductType.NonConsumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.hero4package", ProductType.NonConsumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.hero5package", ProductType.NonConsumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.epicpackage", ProductType.NonConsumable);
			configurationBuilder.AddProduct("com.starlight.superhero.fight.pay.vip", ProductType.NonConsumable);
			UnityPurchasing.Initialize(this, configurationBuilder);
		}
	}

	/// <summary>
	/// Both handles must be set; either one being null counts as not initialized.
	/// </summary>
	public static bool IsInitialized()
	{
		if (m_StoreController != null)
		{
			return m_StoreExtensionProvider != null;
		}
		return false;
	}

	/// <summary>
	/// Until this runs, Buy, ConsumedProduct and RestorePurchases only log and return.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	/// <summary>
	/// Only logged: the static fields stay null, so IsInitialized keeps returning false and nothing
	/// here retries.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Restores only on iPhone and macOS players through IAppleExtensions; every other platform
	/// just logs. In Unity IAP, restored transactions are delivered through ProcessPurchase, which
	/// grants them.
	/// </summary>
	public static void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			// The popup is shown whatever result is; result only reaches the log.
			m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(delegate(bool result)
			{
				MNPopup mNPopup = new MNPopup("Successful", "Your in-app purchases restore completed!");
				mNPopup.AddAction("Ok", delegate
				{
				});
				mNPopup.AddDismissListener(delegate
				{
				});
				mNPopup.Show();
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	/// <summary>
	/// Runs for every purchase, including restored ones. The grant happens only when the receipt
	/// validates, and the transaction is completed either way.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		bool flag = true;
		// The validator checks the receipt signature against the store key data from
		// GooglePlayTangle and AppleTangle, and checks that the receipt belongs to
		// Application.identifier.
		CrossPlatformValidator crossPlatformValidator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try
		{
			IPurchaseReceipt[] array = crossPlatformValidator.Validate(e.purchasedProduct.receipt);
			Debug.Log("Receipt is valid. Contents:");
			IPurchaseReceipt[] array2 = array;
			// One receipt can hold several entries; each is logged but none is used for the grant.
			foreach (IPurchaseReceipt purchaseReceipt in array2)
			{
				Debug.Log(purchaseReceipt.productID);
				Debug.Log(purchaseReceipt.purchaseDate);
				Debug.Log(purchaseReceipt.transactionID);
			}
		}
		catch (IAPSecurityException)
		{
			// Only IAPSecurityException is caught here; any other exception thrown by Validate
			// leaves ProcessPurchase without reaching the return.
			Debug.Log("Invalid receipt, not unlocking content");
			flag = false;
		}
		// The grant goes by the product definition ID, not by the IDs inside the receipt. Invalid
		// receipts get a failure popup, localized when the system language is Vietnamese.
		if (flag)
		{
			BuySuccess(e.purchasedProduct.definition.id);
		}
		else if (Application.systemLanguage == SystemLanguage.Vietnamese)
		{
			MNPopup mNPopup = new MNPopup("Không thành công!", "Có vẻ bạn đang cố gắng thanh toán bằng một phương thức không hợp lệ!!!");
			mNPopup.AddAction("Ok", delegate
			{
			});
			mNPopup.AddDismissListener(delegate
			{
			});
			mNPopup.Show();
		}
		else
		{
			MNPopup mNPopup2 = new MNPopup("Error!", "Payment failed!!!");
			mNPopup2.AddAction("Ok", delegate
			{
			});
			mNPopup2.AddDismissListener(delegate
			{
			});
			mNPopup2.Show();
		}
		// Complete is returned for both valid and invalid receipts, so the store will not
		// redeliver the transaction. Any grant must already have happened inside BuySuccess.
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Only logged; the player gets no popup for a cancelled or failed purchase.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	/// <summary>
	/// Looks the product up by ID and starts an asynchronous purchase. The outcome arrives later in
	/// ProcessPurchase or OnPurchaseFailed, not as a return value.
	/// </summary>
	public static void Buy(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	/// <summary>
	/// Performs exactly the same steps as Buy, starting a new purchase of the given product.
	/// </summary>
	public static void ConsumedProduct(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	/// <summary>
	/// Grants depend on which controllers are present in the loaded scenes, because
	/// FindObjectOfType returns null when none is active. Only the 60-diamond case credits the
	/// "Diamond" pref directly when ShopControl is absent. The coin, diamond and recharge packages
	/// always set their DataControl flag. The other grants happen only through their controller.
	/// </summary>
	public static void BuySuccess(string inAppID)
	{
		// These are looked up once; the other controller types are looked up inside their own
		// cases.
		ShopControl shopControl = UnityEngine.Object.FindObjectOfType<ShopControl>();
		MapControl mapControl = UnityEngine.Object.FindObjectOfType<MapControl>();
		switch (inAppID)
		{
		case "com.starlight.superhero.fight.pay.60diamond":
			if (shopControl != null)
			{
				shopControl.PaySuccess60Diamond();
				break;
			}
			// For example, a stored 100 becomes 160 when no ShopControl is active.
			ObscuredPrefs.SetInt("Diamond", ObscuredPrefs.GetInt("Diamond") + 60);
			break;
		case "com.starlight.superhero.fight.pay.300diamond":
			if (shopControl != null)
			{
				shopControl.PaySuccess300Diamond();
			}
			break;
		case "com.starlight.superhero.fight.pay.800diamond":
			if (shopControl != null)
			{
				shopControl.PaySuccess800Diamond();
			}
			break;
		case "com.starlight.superhero.fight.pay.20000coin":
			if (shopControl != null)
			{
				shopControl.PaySuccess20000Coin();
			}
			break;
		case "com.starlight.superhero.fight.pay.66666coin":
			if (shopControl != null)
			{
				shopControl.PaySuccess66666Coin();
			}
			break;
		case "com.starlight.superhero.fight.pay.150000coin":
			if (shopControl != null)
			{
				shopControl.PaySuccess150000Coin();
			}
			break;
		case "com.starlight.superhero.fight.pay.item1package":
			// The item packages map to item indices in reverse order: item1 to 2, item2 to 1,
			// item3 to 0.
			if (UnityEngine.Object.FindObjectOfType<ItemShopControl>() != null)
			{
				UnityEngine.Object.FindObjectOfType<ItemShopControl>().BuySuccessItem(2);
			}
			break;
		case "com.starlight.superhero.fight.pay.item2package":
			if (UnityEngine.Object.FindObjectOfType<ItemShopControl>() != null)
			{
				UnityEngine.Object.FindObjectOfType<ItemShopControl>().BuySuccessItem(1);
			}
			break;
		case "com.starlight.superhero.fight.pay.item3package":
			if (UnityEngine.Object.FindObjectOfType<ItemShopControl>() != null)
			{
				UnityEngine.Object.FindObjectOfType<ItemShopControl>().BuySuccessItem(0);
			}
			break;
		case "com.starlight.superhero.fight.pay.runepackage":
			if (UnityEngine.Object.FindObjectOfType<TopControl>() != null)
			{
				// Package flags 0, 1 and 2 are set only when a TopControl exists. Flags 4 and 5
				// below are set unconditionally, and flag 3 is set from SignRewardControl on day
				// 2.
				DataControl.Instance.SetTurnOffPackage(0);
				UnityEngine.Object.FindObjectOfType<TopControl>().BuySuccessRune();
			}
			break;
		case "com.starlight.superhero.fight.pay.starterpackage":
			if (UnityEngine.Object.FindObjectOfType<TopControl>() != null)
			{
				DataControl.Instance.SetTurnOffPackage(1);
				UnityEngine.Object.FindObjectOfType<TopControl>().BuySuccessStarter();
			}
			break;
		case "com.starlight.superhero.fight.pay.valuepackage":
			if (UnityEngine.Object.FindObjectOfType<TopControl>() != null)
			{
				DataControl.Instance.SetTurnOffPackage(2);
				UnityEngine.Object.FindObjectOfType<TopControl>().BuySuccessValue();
			}
			break;
		// These two cases only set the flag; no currency is granted here.
		case "com.starlight.superhero.fight.pay.coindpackage":
			DataControl.Instance.SetTurnOffPackage(4);
			break;
		case "com.starlight.superhero.fight.pay.diamondpackage":
			DataControl.Instance.SetTurnOffPackage(5);
			break;
		// The recharge products reuse flags 5 and 4 of the diamond and coin packages before
		// calling the shop's grant.
		case "com.starlight.superhero.fight.pay.rechargediamond":
			DataControl.Instance.SetTurnOffPackage(5);
			if (shopControl != null)
			{
				shopControl.RechargeSuccessDiamond();
			}
			break;
		case "com.starlight.superhero.fight.pay.rechargecoin":
			DataControl.Instance.SetTurnOffPackage(4);
			if (shopControl != null)
			{
				shopControl.RechargeSuccessCoin();
			}
			break;
		case "com.starlight.superhero.fight.pay.epicpackage":
			if (UnityEngine.Object.FindObjectOfType<TopControl>() != null)
			{
				UnityEngine.Object.FindObjectOfType<TopControl>().BuyAllHeroSuccess();
			}
			break;
		case "com.starlight.superhero.fight.pay.hero2package":
			// Hero packages prefer ShopControl and fall back to MapControl; with neither present,
			// nothing is granted.
			if (shopControl != null)
			{
				shopControl.PaySuccessHero2();
			}
			else if (mapControl != null)
			{
				mapControl.BuySuccessHero2();
			}
			break;
		case "com.starlight.superhero.fight.pay.hero3package":
			if (shopControl != null)
			{
				shopControl.PaySuccessHero3();
			}
			else if (mapControl != null)
			{
				mapControl.BuySuccessHero3();
			}
			break;
		case "com.starlight.superhero.fight.pay.hero4package":
			if (shopControl != null)
			{
				shopControl.PaySuccessHero4();
			}
			else if (mapControl != null)
			{
				mapControl.BuySuccessHero4();
			}
			break;
		case "com.starlight.superhero.fight.pay.hero5package":
			if (shopControl != null)
			{
				shopControl.PaySuccessHero5();
			}
			else if (mapControl != null)
			{
				mapControl.BuySuccessHero5();
			}
			break;
		case "com.starlight.superhero.fight.pay.vip":
			if (UnityEngine.Object.FindObjectOfType<LeftFrameControl>() != null)
			{
				UnityEngine.Object.FindObjectOfType<LeftFrameControl>().BuyVipSuccess();
			}
			break;
		// Unknown IDs are ignored.
		default:
			return;
		}
	}
}
