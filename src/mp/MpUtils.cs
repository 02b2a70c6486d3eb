/*
 * Defines the request and response objects exchanged with the billing bridge and a static MpUtils
 * facade. Every static method of that facade routes through the bridge property to
 * MpJVMBridge.instance. PaymentRequest uses nullable fields so an unset value stays distinct from
 * a default, and MpJVMBridge.MakePayment substitutes defaults and reports which were unset.
 * MpJVMBridge fills PaymentResponse from Java static fields and hands it to the query callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace mp {
	public class PaymentRequest {
		public bool? consumable;
		public double? creditsMultiplier; // defaults to 1.0
		public string displayString;
		public int? iconAndroidResourceId;
		public string priceAmount;
		public string priceCurrency;
		public string productName;
		public string serviceId;
		public string appSecret;
		
		/// <summary>
		/// For debugging purposes
		/// </summary>
		override public string ToString() {
			// Only set fields appear, and consumable appears only when true. appSecret shows a
			// marker, never its value. productName is printed before priceAmount, which differs
			// from field order.
			return string.Format("PaymentRequest[{0}{1}{2}{3}{4}{5}{6}{7}{8}]",
				(consumable ?? false)      ? " consumable" : string.Empty,
				creditsMultiplier != null  ? " creditsMultiplier:" + creditsMultiplier : string.Empty,
				displayString != null      ? " displayString:" + displayString : string.Empty,
				iconAndroidResourceId != null ? " iconAndroidResourceId:" + iconAndroidResourceId : string.Empty,
				productName != null        ? " productName:" + productName : string.Empty,
				priceAmount != null        ? " priceAmount:" + priceAmount : string.Empty,
				priceCurrency != null      ? " priceCurrency:" + priceCurrency : string.Empty,
				serviceId != null          ? " serviceId:" + serviceId : string.Empty,
				appSecret != null     ? " secret_is_used" : string.Empty
			);
		}
	}
	
	public class PaymentResponse {
		public MessageStatus billingStatus;
		public string creditAmount; // When creditAmount == "0", it means we are restoring the item. Otherwise, we're adding it.
		public string creditName;
		public System.DateTime date;
		public long messageId;
		public string paymentCode;
		public string priceAmount;
		public string priceCurrency;
		public string productName;
		public string serviceId;
		public string userId;
		
		public int creditAmountAsInt {
			get {
				// int.Parse throws on null or non-numeric text, so read this only when
				// creditAmount holds a number.
				return int.Parse(creditAmount);
			}
		}
		
		/// <summary>
		/// For debugging purposes
		/// </summary>
		override public string ToString() {
			return string.Format("PaymentResponse[billingStatus:{0} creditAmount:{1} creditName:{2} date:{3} messageId:{4} paymentCode:{5} priceAmount:{6} priceCurrency:{7} productName:{8} serviceId:{9} userId:{10}]",
				billingStatus, creditAmount, creditName, date, messageId, paymentCode, priceAmount, priceCurrency, productName, serviceId, userId);
		}
	}
	
	
	// Java equivallent = MpUtils.java
	public class MpUtils {
		/// <summary>
		/// The bridge is resolved on each call, which creates the MpInstance object on first use.
		/// </summary>
		private static MpBridge bridge {
			get {
				return MpJVMBridge.instance;
			}
		}
		
		public static void EnablePaymentBroadcast(string permission) {
			bridge.EnablePaymentBroadcast(permission);
		}
		
		public static void FetchPaymentData(string serviceId, string inAppSecret) {
			bridge.FetchPaymentData(serviceId, inAppSecret);
		}
		
		public static MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName) {
			return bridge.GetNonConsumablePaymentStatus(serviceId, appSecret, productName);
		}
		
		public static MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string appSecret, string productName) {
			// appSecret is not forwarded, because the bridge method takes only serviceId and
			// productName.
			return bridge.GetLocalNonConsumablePaymentStatus(serviceId, productName);
		}
		
		public static void QueryPaymentResponse(long messageId, System.Action<PaymentResponse> callback) {
			bridge.QueryPaymentResponse(messageId, callback);
		}

		public static void QueryPurchaseHistory(string serviceId, string appSecret, System.Action<List<PaymentResponse>> callback) {
			bridge.QueryPurchaseHistory(serviceId, appSecret, callback);
		}

		public static string[] GetFetchedPriceData(string serviceId, string appSecret) {
			return bridge.GetFetchedPriceData(serviceId, appSecret);
		}
		
		public static bool IsSupportedOperator(string serviceId, string appSecret) {
			return bridge.IsSupportedOperator(serviceId, appSecret);
		}
		
		public static void SetLoggingEnabled(bool loggingEnabled) {
			bridge.SetLoggingEnabled(loggingEnabled);
		}
		
		public static void MakePayment(PaymentRequest request) {
			bridge.MakePayment(request);
		}
		
		public static long PullBroadcastMessageId() {
			return bridge.PullBroadcastMessageId();
		}
	}
}
