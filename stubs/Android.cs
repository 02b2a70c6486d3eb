/*
 * Stand-ins for the Android side, reached through AndroidJavaClass by Java class name: Unity's
 * player activity, the game's own activity (a name prompt and sharing) and the operator billing
 * SDK, which answers unpaid: the operator is not supported, there are no prices and no history.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Headless;

namespace Android {
	/// <summary>
	/// com.unity3d.player.UnityPlayer
	/// </summary>
	public static class UnityPlayer {
		public static AndroidJavaObject currentActivity = new AndroidJavaObject("com.Quavilio.SelnoNex.MainActivity");
	}

	/// <summary>
	/// com.Quavilio.SelnoNex.MainActivity
	/// </summary>
	public static class MainActivity {
		public static string valueInput;

		/// <summary>
		/// Opens a prompt: typed text is kept in valueInput and the named object gets
		/// CallBackInput "Succes"; a cancel sends it "Cancel".
		/// </summary>
		public static void ShowInputPrompt(AndroidJavaObject activity, string objectName, string title, string message, string value) {
			Player.OpenDialog("prompt: " + title + " - " + message + " (now \"" + value + "\") [type/cancel]", text => {
				valueInput = text;
				CallBack(objectName, "Succes");
			}, null, () => CallBack(objectName, "Cancel"));
		}

		static void CallBack(string objectName, string message) {
			GameObject target = GameObject.Find(objectName);
			if (target != null) {
				target.SendMessage("CallBackInput", message);
			}
		}

		public static void shareText(AndroidJavaObject activity, string subject, string text, string chooserTitle) {
			Debug.Log("share: " + subject + " - " + text + " (" + chooserTitle + ")");
		}
	}

	/// <summary>
	/// mp.MpUtils of the billing SDK.
	/// </summary>
	public static class MpUtils {
		internal static bool broadcasting;

		public static void enablePaymentBroadcast(AndroidJavaObject activity, string permission) {
			broadcasting = true;
			MpBridge.Log("payment broadcasts under " + permission);
		}

		public static void fetchPaymentData(AndroidJavaObject activity, string serviceId, string inAppSecret) {
			MpBridge.Log("no payment data for " + serviceId);
		}

		/// <summary>
		/// Always 0, NotSent: nothing was paid.
		/// </summary>
		public static int getNonConsumablePaymentStatus(AndroidJavaObject activity, string serviceId, string appSecret, string productName) {
			return 0;
		}

		public static int getLocalNonConsumablePaymentStatus(AndroidJavaObject activity, string serviceId, string productName) {
			return 0;
		}

		public static bool isSupportedOperator(AndroidJavaObject activity, string serviceId, string appSecret) {
			return false;
		}

		public static void setResourcePath(AndroidJavaObject activity, string path) {
			MpBridge.Log("resources at " + path);
		}
	}

	/// <summary>
	/// mp.unity3d.MpBridge of the billing SDK. A payment queues its message id under the
	/// PlayerPrefs key that MpJVMBridge polls, when broadcasts are on; its response is Failed
	/// with credit "0", announced by NotifyResponseReady to the "MpInstance" object on the next
	/// frame, as a message from Java arrives.
	/// </summary>
	public static class MpBridge {
		const string WalletPrefsKey = "mp.unity.prefs";
		const int Failed = 3;
		static bool logging;
		static long lastMessageId;
		static readonly Dictionary<long, string[]> payments = new Dictionary<long, string[]>();

		public static int responseBillingStatus;
		public static string responseCreditAmount;
		public static string responseCreditName;
		public static long responseDateTicks;
		public static long responseMessageId;
		public static string responsePaymentCode;
		public static string responsePriceAmount;
		public static string responsePriceCurrency;
		public static string responseProductName;
		public static string responseServiceId;
		public static string responseUserId;

		internal static void Log(string message) {
			if (logging) {
				Debug.Log("billing: " + message);
			}
		}

		public static void setLoggingEnabled(string enabled) {
			logging = enabled == "1";
		}

		public static void MakePayment(bool consumable, double creditsMultiplier, string displayString, int iconAndroidResourceId, string priceAmount, string priceCurrency, string productName, string serviceId, string appSecret, string unsetFields) {
			long messageId = ++lastMessageId;
			payments[messageId] = new[] { displayString, productName, serviceId };
			Log("payment " + messageId + " for " + displayString + " failed: the operator is not supported");
			if (MpUtils.broadcasting) {
				string queued = PlayerPrefs.GetString(WalletPrefsKey);
				PlayerPrefs.SetString(WalletPrefsKey, queued == "" ? "" + messageId : queued + "," + messageId);
			}
		}

		public static void QueryPaymentResponse(long messageId) {
			GameObject instance = GameObject.Find("MpInstance");
			if (instance != null) {
				instance.GetComponent<MonoBehaviour>().StartCoroutine(Answer(instance, messageId));
			}
		}

		static IEnumerator Answer(GameObject instance, long messageId) {
			yield return null;
			string[] payment;
			payments.TryGetValue(messageId, out payment);
			responseBillingStatus = Failed;
			responseCreditAmount = "0";
			responseCreditName = payment == null ? "" : payment[0];
			responseDateTicks = System.DateTime.Now.Ticks;
			responseMessageId = messageId;
			responsePaymentCode = "";
			responsePriceAmount = "";
			responsePriceCurrency = "";
			responseProductName = payment == null ? "" : payment[1];
			responseServiceId = payment == null ? "" : payment[2];
			responseUserId = "";
			instance.SendMessage("NotifyResponseReady", "");
		}

		public static string getFetchedPriceDataJoined(string serviceId, string appSecret) {
			return "";
		}

		public static string getPurchaseHistoryIds(string serviceId, string appSecret, int timeout) {
			return "";
		}
	}
}
