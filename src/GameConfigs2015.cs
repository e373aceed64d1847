/*
 * Bridges the Unity game to Android native code, Google Play billing through Prime31 and the
 * Facebook SDK, and keeps shared static settings for other scripts. Most helpers open the same
 * Java class and call one of its static methods by name. Purchases start in BuyProduct, and
 * results come back through the billing events subscribed in OnEnable. Each owned or newly bought
 * item is stored in tempItemToConsume and announced to the same GameObject with SendMessage. Promo
 * codes, rating prompts and version checks use PlayerPrefs and static fields, so they are shared
 * across scenes.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;

public class GameConfigs2015 : MonoBehaviour
{
	public static GameConfigs2015 mee;
    public static bool BTP=false;
    /// <summary>
    /// Product IDs passed to GoogleIAB.queryInventory after a failed purchase, so owned items and
    /// current prices are fetched again.
    /// </summary>
    public static string[] skus = { "com.miletra.teenpattikings.2m", "com.miletra.teenpattikings.5m", "com.miletra.teenpattikings.15m", "com.miletra.teenpattikings.35m", "com.miletra.teenpattikings.100m", "com.miletra.teenpattikings.100m50", "com.miletra.teenpattikings.250m", "com.miletra.teenpattikings.250m50", "android.test.purchased" };
    public delegate void promoEvent();
    /// <summary>
    /// Raised by onPromoCode after a valid, unused code; listeners read oneTimeCoinDetail to tell
    /// which code fired.
    /// </summary>
    public static event promoEvent promoEventSucess;
    public string rupeeTxt;
	public static string FreeCoinsGamePckg=string.Empty;
    public static string FreeCoinsGameLink = string.Empty;
	public static string myRefCode = string.Empty;
    public static Sprite freeGameSprite;

	//pop up Dynamic rating messages
	public static string DynamicRateText =string.Empty;
    public static string DynamicRatePushText=string.Empty;
    public static string DynamicRateID =string.Empty;
    /// <summary>
    /// Seconds between timed rating prompts in checkDynamicRating; with 0 the prompt can show once
    /// Time.time passes popUpNowTiming.
    /// </summary>
    public static int DynamicRatingTimeInSec=0;
    /// <summary>
    /// Base time for the next timed rating prompt; checkDynamicRating moves it forward after each
    /// prompt.
    /// </summary>
    public static float popUpNowTiming=1.0f;
    public static string oneTimeCoinDetail;




    public GameObject analyticsObj;


    /// <summary>
    /// Holds one purchase at a time; each new owned or bought item replaces it before the
    /// SendMessage call.
    /// </summary>
    public static GooglePurchase tempItemToConsume;

    /// <summary>
    /// Default recipient for the two-argument sendGmailFeebBack.
    /// </summary>
    public string supportEmail = string.Empty;

    private string sceneName = string.Empty;

    void Awake ()
	{
		// Other scripts reach this instance through the static field; billing is set up before any
		// purchase is attempted, and the object survives scene loads.
		mee= this;
		string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init (publicKey);
		DontDestroyOnLoad (this);
	}

	void OnEnable()
	{
		Debug.Log("GameConfigs OnEnable");

        // Listen to all events for illustration purposes
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
    }

    void OnDisable()
    {
        Debug.Log("GameConfigs OnDisable");

        // Remove all event handlers
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
    }

    public static string getActiveSceneName ()
	{
		return SceneManager.GetActiveScene ().name;
	}

	void Start ()
	{
		// Keeps the device screen from dimming or locking while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public void sendGmailFeebBack (string subject, string text)
	{
		using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");

		jc.CallStatic ("sendGmail", subject, text, supportEmail);
	}

	public void sendGmailFeebBack (string subject, string text, string supportEmailOverride)
	{
		using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
		jc.CallStatic ("sendGmail", subject, text, supportEmailOverride);
	}

	public void shareFBWithRef (string msg)
	{
		// Same native method as shareFBWithSubject, called through jarclass with only a message.
		jarclass ("shareFB", msg);
	}

	public static void shareFBWithSubject (string msg, string subject)
	{
		using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
		jc.CallStatic ("shareFB", msg, subject);
		Debug.Log ("shareFBWithSubject= LogMsg=" + msg + subject);
	}

	public static void jarToast (string msg)
	{
		// The message goes to the native side and is also written to the Unity log as an error.
		jarclass ("showUnityMsg", msg);
        Debug.LogError(msg);
    }

	public static void jarclass (string method, string msg)
	{
		using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
		jc.CallStatic (method, msg);
		Debug.Log ("JarClass Method=" + method + " LogMsg=" + msg);
	}

	public void usePromoCode (string message, string codee)
	{
		using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
		jc.CallStatic ("showPromoCode", message, codee);
	}

	public void OnPopupClicked (string idd)//for update version from Play Store
    {
		// Opens the store page only when the id is exactly "yes_updating"; other ids that contain
		// "yes", and all other ids, do nothing.
		if (idd.Contains ("yes")) {
			if (idd == "yes_updating") {
				Application.OpenURL ("market://details?id=com.miletra.teenpattikings");
			}
		} else {
		}
	}

	public void onPromoCode (string dataa)
	{
		Debug.Log ("------------- Dev onPromoCode got in GC2015=" + dataa);
        // Each known code works once per install; the "Used" flag in PlayerPrefs blocks reuse.
        if (dataa == "tpk2016")
        {
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("IsPromocode1Used", string.Empty)))
            {
                // Set before the event fires, so listeners can read which promo was applied.
                oneTimeCoinDetail = "promo1";

                // With no listener subscribed, the code is neither marked used nor confirmed, so
                // it can be tried again later.
                if (promoEventSucess != null)
                {
                    promoEventSucess();
                    PlayerPrefs.SetString("IsPromocode1Used", "Used");
                    jarToast("Successfully Promo Code activated..!");
                }
            }
            else
            {
                jarToast("Promo Code already used..!");
            }
        }
        else if(dataa=="tpk2017")
        {
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("IsPromocode2Used", string.Empty)))
            {
                oneTimeCoinDetail = "promo2";

                if (promoEventSucess != null)
                {
                    promoEventSucess();
                    PlayerPrefs.SetString("IsPromocode2Used", "Used");

                    jarToast("Successfully Promo Code activated..!");
                }
            }
            else
            {
                jarToast("Promo Code already used..!");
            }
        }
        else
        {
            jarToast("Promo Code Invalid..!");
        }
	}

	public static bool isGameInstalled (string gamePackageID)
	{
		using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
		string isInstalled = jc.CallStatic<string> ("isInstalled", gamePackageID);

		// The native method returns text, so only the exact string "true" counts as installed.
		if (isInstalled == "true") {
			return true;
		} else
			return false;
	}


	public static void showCustomPopup (string message, string yesbuttonname, string cancelbuttonname, string titlee = "", string idd = "")
	{
        Debug.Log("showCustomPopup " + idd);
        // An empty id calls the four-argument native method; any other id is passed as a fifth
        // argument.
        if (idd == string.Empty) {
			using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
			jc.CallStatic ("SHOWPOPUP", message, yesbuttonname, cancelbuttonname, titlee);
		} else {
			using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
			jc.CallStatic ("SHOWPOPUP", message, yesbuttonname, cancelbuttonname, titlee, idd);
		}
	}

	public void ShareFBLinkUsingSDK ()
	{
		FB.ShareLink(
			new System.Uri("https://developers.facebook.com/"),
			"", "",null, ShareCallback);
	}

	void ShareCallback (IShareResult result)
	{
		// A cancelled share and a share with an error are logged the same way.
		if (result.Cancelled || !string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("ShareLink Error: " + result.Error);
		} else if (!string.IsNullOrEmpty (result.PostId)) {
			Debug.Log (result.PostId);
		} else {
			Debug.Log ("ShareLink success!");
		}
	}

	public void LogFBEvent ()
	{
		var parameters = new Dictionary<string, object> ();
		parameters ["fb_content_id"] = "tutorial_step_1";
		parameters ["fb_success"] = "1";

		// Logs a fixed tutorial-completion event with set parameters and no value.
		FB.LogAppEvent("fb_mobile_tutorial_completion", null, parameters);
	}

	public void BuyProduct (string itemId)
	{
		Debug.Log ("------ GameConfigs BuyProduct itemID=" + itemId);

		Debug.Log ("------ GameConfigs call purchaseProduct of itemID=" + itemId);
		// The result arrives later through purchaseSucceededEvent or purchaseFailedEvent.
		GoogleIAB.purchaseProduct (itemId);
	}

	// Listen to all events for illustration purposes
	void billingSupportedEvent ()
	{
		Debug.Log ("billingSupportedEvent");
	}

	void queryInventorySucceededEvent (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debug.Log (string.Format ("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		Debug.Log ("query inventory succeededEvent");
		Prime31.Utils.logObject (purchases);
		Prime31.Utils.logObject (skus);
        foreach(GooglePurchase aitem in purchases)
        {
            Debug.Log("Dev found owned Item Warning..###"+aitem.productId);
            tempItemToConsume = aitem;
            gameObject.SendMessage("forPlayfab_objMethodCallInGameConfigs2015");
        }

        foreach(GoogleSkuInfo aitem in skus)
        {
            Debug.Log("--- In app itemId="+aitem.productId+":::itemPrice="+aitem.price);
            // Caches each price string in PlayerPrefs under its product ID, so prices can be read
            // without another query.
            PlayerPrefs.SetString(aitem.productId, aitem.price);
        }
	}

	void queryInventoryFailedEvent (string error)
	{
		Debug.Log ("queryInventoryFailedEvent: " + error);
	}

	void purchaseCompleteAwaitingVerificationEvent (string purchaseData, string signature)
	{
		Debug.Log ("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}

	// Listen to all the purchase events to find out how purchases fared
	void purchaseSucceededEvent (GooglePurchase purchase)
	{
		Debug.Log ("purchaseSucceededEvent: " + purchase);

        // Goes down the same path as owned items found by an inventory query.
        tempItemToConsume= purchase;
        gameObject.SendMessage("forPlayfab_objMethodCallInGameConfigs2015");
	}

	void purchaseFailedEvent (string error, int response)
	{
		Debug.Log ("purchaseFailedEvent: " + error + ", response: " + response);

        jarToast("Purchase Failed..!");
		// Queries the inventory again; an item that is already owned then reaches the SendMessage
		// path through queryInventorySucceededEvent.
		GoogleIAB.queryInventory (skus);

	}

	void consumePurchaseFailedEvent (string error)
	{
		Debug.Log ("consumePurchaseFailedEvent: " + error);
	}

    public static bool isWifi_OR_Data_Availble ()
	{
		// Returns false only when the device reports NotReachable.
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			return true;
		} else
			return false;
	}

	public static string myReferrerCode ()
	{
		using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
		return jc.CallStatic<string> ("getReferrernow");
	}
		
	public void shareWhatsapp (string msg)
	{
		jarclass ("shareWhatsapp", msg);
	}
	
	public void shareTwitter (string msg)
	{
		jarclass ("shareTwitter", msg);
	}
	
	public void shareFBMessenger (string msg)
	{
		jarclass ("shareFBMessenger", msg);
	}

	public static void checkVersion (string storeversion)
	{
		string installedVersion = "100.0";

		using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
		installedVersion = jc.CallStatic<string> ("getVersionName");
		Debug.Log ("Dev versions " + storeversion + ">" + installedVersion);
		// part by part as whole numbers, a missing part as 0: 1.10 is above 1.9, in any locale
		string[] store = storeversion.Split ('.'), installed = installedVersion.Split ('.');
		int newer = 0;
		// Stops at the first part that differs, for example store "2.1" against installed "2.1.3":
		// parts 2 and 1 are equal, then the missing third part counts as 0 against 3, so newer is
		// -1 and no popup shows.
		for (int i = 0; newer == 0 && i < System.Math.Max (store.Length, installed.Length); i++)
			newer = (i < store.Length ? int.Parse (store [i]) : 0).CompareTo (i < installed.Length ? int.Parse (installed [i]) : 0);
		// Only a store version strictly above the installed one shows the popup; equal or older
		// versions do nothing.
		if (newer > 0) {
			Debug.Log ("Dev Update version Now..");
			showCustomPopup ("Please update to latest version", "Yes", "No", "Teen Patti King", "updating");
		}
	}

	public static void checkDynamicRating (bool fromPush = false)
	{
		// Once "rated" is stored as "true", no prompt of either kind is shown.
		if (PlayerPrefs.GetString ("rated") != "true") {
			// A push-triggered prompt skips the timer and the text-length check and uses the push
			// text.
			if (fromPush) {
				using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
				jc.CallStatic ("SHOWRATING", DynamicRatePushText);

				MonoBehaviour.print ("dev showing rating2");
				
			} else if (DynamicRateText != string.Empty && DynamicRateText.Length > 3) {
				if (Time.time > popUpNowTiming + DynamicRatingTimeInSec) {
					using AndroidJavaClass jc = new AndroidJavaClass ("com.example.passmsg.MainActivity");
					jc.CallStatic ("SHOWRATING", DynamicRateText);
					// Pushes the next prompt to three intervals after this one; with a 60-second
					// interval and popUpNowTiming 1, the first prompt can show after 61 seconds,
					// and if it shows at 70 the base becomes 190, so the next can show after 250.
					popUpNowTiming = Time.time + (DynamicRatingTimeInSec * 2);
				}
			}
		} else {
			MonoBehaviour.print ("dev already rated..");
		}
	}
}
