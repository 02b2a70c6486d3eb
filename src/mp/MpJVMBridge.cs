/*
 * Forwards each MpBridge call to static Java methods of mp.MpUtils or mp.unity3d.MpBridge, passing
 * the current activity where the Java method takes one. Synchronous queries return the Java result
 * directly, with integer statuses cast to MessageStatus. Asynchronous results arrive through
 * NotifyResponseReady, which reads Java static fields into a PaymentResponse and files it in
 * lastPaymentResponse by message id. Coroutines poll that dictionary every frame until their id
 * appears. MakePayment and both coroutines touch the instance first so the MpInstance object
 * exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace mp {
	/// <summary>
	/// MpJVMBridge talks with the Android operator billing SDK through the Unity3dBridge (Java).
	/// It creates its corresponding game object when the instance field is touched.
	/// </summary>
	class MpJVMBridge : MpBridge {
		private const string SINGLETON_GAME_OBJECT_NAME = "MpInstance";
		public const string WALLET_PLAYER_PREFS_KEY = "mp.unity.prefs"; // must match the Java Unity3dBridge

		private static MpJVMBridge _instance;
		public static MpJVMBridge instance {
			get {
				return GetInstance();
			}
		}

		public override void EnablePaymentBroadcast(string permission) {
			AndroidJavaClass mpUtilsClass = new AndroidJavaClass("mp.MpUtils");
			mpUtilsClass.CallStatic("enablePaymentBroadcast", GetCurrentActivity(), permission);
		}

		public override void FetchPaymentData(string serviceId, string inAppSecret) {
			AndroidJavaClass mpUtilsClass = new AndroidJavaClass("mp.MpUtils");
			mpUtilsClass.CallStatic("fetchPaymentData", GetCurrentActivity(), serviceId, inAppSecret);
		}
		
		public override MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName) {
			AndroidJavaClass mpUtilsClass = new AndroidJavaClass("mp.MpUtils");
			return ((MessageStatus) mpUtilsClass.CallStatic<int>("getNonConsumablePaymentStatus", GetCurrentActivity(), serviceId, appSecret, productName));
		}
		
		public override MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string productName) {
			AndroidJavaClass mpUtilsClass = new AndroidJavaClass("mp.MpUtils");
			return ((MessageStatus) mpUtilsClass.CallStatic<int>("getLocalNonConsumablePaymentStatus", GetCurrentActivity(), serviceId, productName));
		}

		public override void QueryPaymentResponse(long messageId, System.Action<PaymentResponse> callback) {
			// Take note: If the Wallet app doesn't exist, no callback would be called at all
			StartCoroutine(QueryPaymentResponseCoroutine(messageId, callback));
		}

		/// <summary>
		/// This value is passed to the Java getPurchaseHistoryIds call as its timeout argument.
		/// </summary>
		private const int QUERY_PURCHASE_HISTORY_TIMEOUT = 15;

		public override void QueryPurchaseHistory(string serviceId, string appSecret, System.Action<List<PaymentResponse>> callback) {
			StartCoroutine(QueryPurchaseHistoryCoroutine(serviceId, appSecret, QUERY_PURCHASE_HISTORY_TIMEOUT, callback));
		}

		public override string[] GetFetchedPriceData(string serviceId, string appSecret) {
			AndroidJavaClass unity3dBridgeClass = new AndroidJavaClass("mp.unity3d.MpBridge");
			string joined = unity3dBridgeClass.CallStatic<string>("getFetchedPriceDataJoined", serviceId, appSecret);
			// A null or empty result gives an empty array rather than one empty element. Otherwise
			// the entries are split on semicolons.
			return string.IsNullOrEmpty(joined) ? new string[0] : joined.Split(';');
		}

		public override bool IsSupportedOperator(string serviceId, string appSecret) {
			AndroidJavaClass mpUtilsClass = new AndroidJavaClass("mp.MpUtils");
			// signature: isSupportedOperator(Activity activity, String serviceId, String appSecret)
			return mpUtilsClass.CallStatic<bool>("isSupportedOperator", GetCurrentActivity(), serviceId, appSecret);
		}

		public override void SetLoggingEnabled(bool loggingEnabled) {
			AndroidJavaClass unity3dBridgeClass = new AndroidJavaClass("mp.unity3d.MpBridge");
			// Java receives the flag as the string "1" or "0", not as a boolean.
			unity3dBridgeClass.CallStatic("setLoggingEnabled", loggingEnabled ? "1" : "0");
		}
		
		public override void SetResourcePath(string path) {
			AndroidJavaClass mpUtilsClass = new AndroidJavaClass("mp.MpUtils");
			mpUtilsClass.CallStatic("setResourcePath", GetCurrentActivity(), path);
		}

		public override void MakePayment(PaymentRequest request) {
			// Take note: If the Wallet app doesn't exist, there will be no response from Wallet back to this game client (no callback)
			GetInstance();
			AndroidJavaClass unity3dBridgeClass = new AndroidJavaClass("mp.unity3d.MpBridge");
			// Each nullable field is replaced by a default because the Java call takes plain
			// values, and the mask keeps the same nine-field order. A request with only
			// productName and serviceId set sends the mask "nnnnnn  n".
			unity3dBridgeClass.CallStatic("MakePayment",
				request.consumable ?? false,
				request.creditsMultiplier ?? 1.0,
				request.displayString ?? string.Empty,
				request.iconAndroidResourceId ?? 0,
				request.priceAmount ?? string.Empty,
				request.priceCurrency ?? string.Empty,
				request.productName ?? string.Empty,
				request.serviceId ?? string.Empty,
				request.appSecret ?? string.Empty,
				/* Marks with 'n' each field of the request that was not set. */
				new string(new char[] {
					request.consumable.HasValue            ? ' ' : 'n',
					request.creditsMultiplier.HasValue     ? ' ' : 'n',
					request.displayString != null          ? ' ' : 'n',
					request.iconAndroidResourceId.HasValue ? ' ' : 'n',
					request.priceAmount != null            ? ' ' : 'n',
					request.priceCurrency != null          ? ' ' : 'n',
					request.productName != null            ? ' ' : 'n',
					request.serviceId != null              ? ' ' : 'n',
					request.appSecret != null              ? ' ' : 'n',
				}));
		}

		/// <summary>
		/// Returns the first comma-separated entry that parses as a positive long, then stores only
		/// the entries after it, which also drops skipped entries before it. With "x,0,42,7" it
		/// returns 42 and leaves "7". With no positive id it returns -1 and leaves the stored text
		/// untouched.
		/// </summary>
		public override long PullBroadcastMessageId() {
			string s = PlayerPrefs.GetString(WALLET_PLAYER_PREFS_KEY);

			string[] splits = s.Split(',');
			for (int i = 0; i < splits.Length; ++i) {
				long id = -1;
				if (long.TryParse(splits[i], out id)) {
					if (id > 0) {
						PlayerPrefs.SetString(WALLET_PLAYER_PREFS_KEY, (i < splits.Length - 1) ? string.Join(",", splits, i + 1, splits.Length - (i + 1)) : string.Empty);

						return id;
					}
				}
			}

			return -1L;
		}

		/// <summary>
		/// NotifyResponseReady fills this dictionary and the query coroutine drains it. A second
		/// response with the same id overwrites the first.
		/// </summary>
		public Dictionary<long, PaymentResponse> lastPaymentResponse = new Dictionary<long, PaymentResponse>();

		private IEnumerator QueryPaymentResponseCoroutine(long messageId, System.Action<PaymentResponse> callback) {
			var _ = instance;//Gets the instance created
			// A stale entry is cleared first, so the wait below only ends on a response that
			// arrives after this query.
			lastPaymentResponse.Remove(messageId);
			AndroidJavaClass obj = new AndroidJavaClass("mp.unity3d.MpBridge");

			obj.CallStatic("QueryPaymentResponse", messageId);

			if (callback == null) {
				yield break;
			}

			// The dictionary is polled once per frame with no time limit, so the coroutine waits
			// as long as no response with this id arrives.
			while (!lastPaymentResponse.ContainsKey(messageId)) {
				yield return 1;
			}
			
			callback(lastPaymentResponse[messageId]);

			// The entry is removed after the callback, so the dictionary holds only responses not
			// yet handed out.
			lastPaymentResponse.Remove(messageId);
		}

		private IEnumerator QueryPurchaseHistoryCoroutine(string serviceId, string appSecret, int timeout, System.Action<List<PaymentResponse>> callback) {
			var _ = instance; //Gets the instance created
			AndroidJavaClass obj = new AndroidJavaClass ("mp.unity3d.MpBridge");

			string idStrings = obj.CallStatic<string>("getPurchaseHistoryIds", serviceId, appSecret, timeout);
			// The callback is invoked without a null check here, so unlike QueryPaymentResponse it
			// must be non-null.
			if (idStrings == string.Empty) {
				callback(new List<PaymentResponse>());
				yield break;
			}

			string[] splitIdStrings = idStrings.Split(',');
			var responses = new List<PaymentResponse>(splitIdStrings.Length);
			foreach (var idString in splitIdStrings) {
				// Ids must be plain numbers, since long.Parse throws on a malformed entry. Each
				// query finishes before the next starts, so responses keep the order of the Java
				// id list.
				long id = long.Parse(idString);
				yield return StartCoroutine(QueryPaymentResponseCoroutine(id, delegate(PaymentResponse response) {
					responses.Add(response);
				}));
			}
			callback(responses);
		}
		
		// Escucha la respuesta de Java
		public void NotifyResponseReady(string dontCareArg) {

			// The string argument is ignored. All response data comes from static fields of the
			// Java class.
			PaymentResponse response = MakePaymentResponse();
			lastPaymentResponse[response.messageId] = response;
		}
		
		/**
		 * Instantiates the MonoBehaviour instance if not already existing. Not threadsafe.
		 **/
		private static MpJVMBridge GetInstance() {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType(typeof(MpJVMBridge)) as MpJVMBridge;
				if (_instance == null) {
					GameObject container = new GameObject(SINGLETON_GAME_OBJECT_NAME);
					_instance = container.AddComponent<MpJVMBridge>();
				}
			}
			return _instance;
		}

		// Taken from http://answers.unity3d.com/questions/223386/how-do-i-get-a-androidjavaobject-of-the-current-ac.html
		private static AndroidJavaObject GetCurrentActivity() {
			AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// Unity's static currentActivity field is read from UnityPlayer. This is the Activity
			// object passed to the Java methods above.
			return activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}

		// Must match what is in Java unity3dbridgeclass
		private static PaymentResponse MakePaymentResponse() {
			AndroidJavaClass unity3dBridgeClass = new AndroidJavaClass("mp.unity3d.MpBridge");

			//Aquí procedemos a hacer el objeto PaymentResponse
			PaymentResponse response = new PaymentResponse();
			response.billingStatus = (MessageStatus) unity3dBridgeClass.GetStatic<int>("responseBillingStatus");
			response.creditAmount = unity3dBridgeClass.GetStatic<string>("responseCreditAmount");
			response.creditName = unity3dBridgeClass.GetStatic<string>("responseCreditName");
			// The Java value is treated as .NET ticks by the DateTime(long) constructor.
			response.date = new System.DateTime(unity3dBridgeClass.GetStatic<long>("responseDateTicks"));
			response.messageId = unity3dBridgeClass.GetStatic<long>("responseMessageId");
			response.paymentCode = unity3dBridgeClass.GetStatic<string>("responsePaymentCode");
			response.priceAmount = unity3dBridgeClass.GetStatic<string>("responsePriceAmount");
			response.priceCurrency = unity3dBridgeClass.GetStatic<string>("responsePriceCurrency");
			response.productName = unity3dBridgeClass.GetStatic<string>("responseProductName");
			response.serviceId = unity3dBridgeClass.GetStatic<string>("responseServiceId");
			response.userId = unity3dBridgeClass.GetStatic<string>("responseUserId");

			return response;
		}
	}
}
