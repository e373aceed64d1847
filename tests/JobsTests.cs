// One test for each of the component's jobs, through the component as the host starts it. The tests share
// static state, so they stand in one class, which xunit runs one test at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JobsTests : IDisposable
{
	/// <summary>
	/// Collects both standard output and standard error, because Debug.Log and Debug.LogError write
	/// to them; every assertion counts lines in this buffer.
	/// </summary>
	readonly StringWriter output = new StringWriter ();
	readonly GameObject obj = new GameObject ("GameConfigs2015");
	readonly GameConfigs2015 configs;

	public JobsTests ()
	{
		// Redirecting comes before AddComponent and Start, so start-up logs such as
		// "GoogleIAB.init" are captured and can be counted.
		Console.SetOut (output);
		Console.SetError (output);
		configs = obj.AddComponent<GameConfigs2015> ();
		obj.SendMessage ("Start");
	}

	public void Dispose ()
	{
		// OnDisable removes the component's store handlers (the first test checks this), so the
		// next test's fresh component starts without the previous test's subscribers.
		obj.SendMessage ("OnDisable");
	}

	int count (string text)
	{
		// Splitting on the whole text gives one more piece than there are matches: "a X b X" split
		// on "X" gives three pieces, so the count is 2. Matches are counted without overlap, from
		// start-up on.
		return output.ToString ().Split (text).Length - 1;
	}

	static Delegate[] storeEvents ()
	{
		// Reads the six event fields at the moment of the call, so each assertion checks whether
		// each field currently holds a subscriber.
		return new Delegate[] { GoogleIABManager.queryInventorySucceededEvent, GoogleIABManager.queryInventoryFailedEvent, GoogleIABManager.purchaseSucceededEvent, GoogleIABManager.purchaseFailedEvent, GoogleIABManager.consumePurchaseFailedEvent, GoogleIABManager.purchaseCompleteAwaitingVerificationEvent };
	}

	[Fact]
	public void startUpSetsBillingAndListensToTheStoreUntilDisabled ()
	{
		Assert.Same (configs, GameConfigs2015.mee);
		Assert.Equal (1, count ("GoogleIAB.init"));
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.All (storeEvents (), Assert.NotNull);
		obj.SendMessage ("OnDisable");
		Assert.All (storeEvents (), Assert.Null);
	}

	[Fact]
	public void buyProductToastsAFailureAndHandsOnASuccess ()
	{
		// The stub purchase always fails with response 3, so the test expects one failure toast
		// and one inventory-failure line.
		configs.BuyProduct (GameConfigs2015.skus [0]);
		Assert.Equal (1, count ("showUnityMsg(Purchase Failed..!)"));
		Assert.Equal (1, count ("queryInventoryFailedEvent: "));

		GooglePurchase purchase = new GooglePurchase { productId = GameConfigs2015.skus [0] };
		// The stub never raises a success, so the test invokes the field itself.
		GoogleIABManager.purchaseSucceededEvent (purchase);
		Assert.Same (purchase, GameConfigs2015.tempItemToConsume);
		// No component answers that message, so the stub's "has no receiver" error is the line
		// being counted.
		Assert.Equal (1, count ("SendMessage forPlayfab_objMethodCallInGameConfigs2015"));

		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent ("data", "sign");
		Assert.Equal (1, count ("purchaseData: data, signature: sign"));
	}

	[Fact]
	public void inventoryHandsOnOwnedPurchasesAndSavesPrices ()
	{
		GooglePurchase owned = new GooglePurchase { productId = "owned" };
		// The price is expected to be saved in PlayerPrefs under the sku's productId, here "pack".
		GoogleIABManager.queryInventorySucceededEvent (new List<GooglePurchase> { owned }, new List<GoogleSkuInfo> { new GoogleSkuInfo { productId = "pack", price = "$1.99" } });
		Assert.Same (owned, GameConfigs2015.tempItemToConsume);
		Assert.Equal ("$1.99", PlayerPrefs.GetString ("pack"));

		GoogleIABManager.consumePurchaseFailedEvent ("gone");
		Assert.Equal (1, count ("consumePurchaseFailedEvent: gone"));
	}

	[Fact]
	public void promoCodesGrantOnceAndRefuseTheRest ()
	{
		// The plugin log joins the arguments with ", ", so an empty second argument leaves a
		// trailing ", " before the parenthesis.
		configs.usePromoCode ("Enter your code", "");
		Assert.Equal (1, count ("showPromoCode(Enter your code, )"));

		List<string> grants = new List<string> ();
		GameConfigs2015.promoEvent grant = () => grants.Add (GameConfigs2015.oneTimeCoinDetail);
		GameConfigs2015.promoEventSucess += grant;
		// Each code is expected to grant once: the first "tpk2016" grants "promo1", and the repeat
		// is refused as already used. "tpk2017" does the same with "promo2", and "nope" is
		// invalid, giving counts 2, 2 and 1.
		foreach (string code in new [] { "tpk2016", "tpk2016", "tpk2017", "tpk2017", "nope" })
			obj.SendMessage ("onPromoCode", code);
		GameConfigs2015.promoEventSucess -= grant;

		Assert.Equal (new [] { "promo1", "promo2" }, grants);
		Assert.Equal (2, count ("showUnityMsg(Successfully Promo Code activated..!)"));
		Assert.Equal (2, count ("showUnityMsg(Promo Code already used..!)"));
		Assert.Equal (1, count ("showUnityMsg(Promo Code Invalid..!)"));
	}

	[Fact]
	public void updateCheckAsksOnlyForANewerVersionAndOpensTheStore ()
	{
		// Answers are keyed by method name only, so this value holds for every class until it is
		// replaced.
		AndroidJavaClass.answers ["getVersionName"] = "1.5";
		GameConfigs2015.checkVersion ("1.4");
		Assert.Equal (0, count ("SHOWPOPUP("));
		GameConfigs2015.checkVersion ("1.6");
		Assert.Equal (1, count (", updating)"));
		AndroidJavaClass.answers ["getVersionName"] = "1.9";
		// Against the device's "1.9", "1.10" must count as newer, so parts are compared as
		// numbers, 10 against 9, not as text or as one decimal.
		GameConfigs2015.checkVersion ("1.10");
		Assert.Equal (2, count (", updating)"));

		// Only an id starting "yes_" is expected to open the store page.
		obj.SendMessage ("OnPopupClicked", "no_updating");
		Assert.Equal (0, count ("Application.OpenURL"));
		obj.SendMessage ("OnPopupClicked", "yes_updating");
		Assert.Equal (1, count ("Application.OpenURL market://details?id="));
	}

	[Fact]
	public void customPopupPassesItsIdOnlyWhenGiven ()
	{
		GameConfigs2015.showCustomPopup ("message", "yes", "cancel", "title", "id");
		GameConfigs2015.showCustomPopup ("message", "yes", "cancel");
		Assert.Equal (1, count ("SHOWPOPUP(message, yes, cancel, title, id)"));
		// Without a title or id, the logged call ends in one empty argument and carries no id.
		Assert.Equal (1, count ("SHOWPOPUP(message, yes, cancel, )"));
	}

	[Fact]
	public void ratingShowsOnPushOrOnceItsTimeHasComeUnlessRated ()
	{
		GameConfigs2015.DynamicRatePushText = "push";
		GameConfigs2015.DynamicRateText = "rate us";
		GameConfigs2015.DynamicRatingTimeInSec = 60;
		// With the popup timing set 60 seconds back and a 60-second interval, the rating is due.
		// The push check shows once, and the two timed checks together show one prompt.
		GameConfigs2015.popUpNowTiming = -60;
		PlayerPrefs.SetString ("rated", "false");
		GameConfigs2015.checkDynamicRating (true);
		GameConfigs2015.checkDynamicRating ();
		GameConfigs2015.checkDynamicRating ();
		Assert.Equal (1, count ("SHOWRATING(push)"));
		Assert.Equal (1, count ("SHOWRATING(rate us)"));

		// Once "rated" is "true", even a push check shows nothing more.
		PlayerPrefs.SetString ("rated", "true");
		GameConfigs2015.checkDynamicRating (true);
		Assert.Equal (1, count ("SHOWRATING(push)"));
	}

	[Fact]
	public void shareAndMailCallThePluginWithTheText ()
	{
		configs.supportEmail = "support@example.com";
		configs.shareFBWithRef ("ref");
		GameConfigs2015.shareFBWithSubject ("text", "subject");
		configs.shareWhatsapp ("whatsapp");
		configs.shareTwitter ("twitter");
		configs.shareFBMessenger ("messenger");
		configs.sendGmailFeebBack ("subject", "text");
		// Without an address, sendGmail uses supportEmail. A given address replaces it.
		configs.sendGmailFeebBack ("subject", "text", "other@example.com");
		foreach (string call in new [] { "shareFB(ref)", "shareFB(text, subject)", "shareWhatsapp(whatsapp)", "shareTwitter(twitter)", "shareFBMessenger(messenger)", "sendGmail(subject, text, support@example.com)", "sendGmail(subject, text, other@example.com)" })
			Assert.Equal (1, count ("MainActivity." + call));
	}

	[Fact]
	public void deviceQueriesReadThePluginAndTheNetwork ()
	{
		// The stub can only answer strings, since (T)(object) of a string throws for any T other
		// than string or object. So the component's bool comes from reading the text "true" or
		// "false".
		AndroidJavaClass.answers ["isInstalled"] = "true";
		Assert.True (GameConfigs2015.isGameInstalled ("some.game"));
		AndroidJavaClass.answers ["isInstalled"] = "false";
		Assert.False (GameConfigs2015.isGameInstalled ("some.game"));
		AndroidJavaClass.answers ["getReferrernow"] = "REF42";
		Assert.Equal ("REF42", GameConfigs2015.myReferrerCode ());
		// Stub reachability comes from NetworkInterface, so the expected result is the host
		// machine's own network state.
		Assert.Equal (NetworkInterface.GetIsNetworkAvailable (), GameConfigs2015.isWifi_OR_Data_Availble ());
	}

	[Fact]
	public void facebookSharesTheLinkAndLogsTheEvent ()
	{
		// The stub FB answers a cancelled share with a null Error, so the expected error line ends
		// at the colon.
		configs.ShareFBLinkUsingSDK ();
		Assert.Equal (1, count ("FB.ShareLink https://developers.facebook.com/"));
		Assert.Equal (1, count ("ShareLink Error: "));
		configs.LogFBEvent ();
		Assert.Equal (1, count ("FB.LogAppEvent fb_mobile_tutorial_completion"));
		// The stub logs each event parameter as "key = value" on its own line.
		Assert.Equal (1, count ("fb_content_id = tutorial_step_1"));
		Assert.Equal (1, count ("fb_success = 1"));
	}

	[Fact]
	public void sceneNameIsTheLoadedScene ()
	{
		// The stub's LoadScene only records the name, so it reads back at once.
		SceneManager.LoadScene ("Level2");
		Assert.Equal ("Level2", GameConfigs2015.getActiveSceneName ());
	}
}
