using UnityEngine;
using System.Collections.Generic;

namespace mp {
	/// <summary>
	/// The common base of the billing bridges: MpJVMBridge for the Android SDK and MpMockBridge for
	/// tests. The optional calls do nothing unless a bridge overrides them.
	/// </summary>
	public abstract class MpBridge : MonoBehaviour {
		public virtual void EnablePaymentBroadcast(string permission) {
		}

		public virtual void FetchPaymentData(string serviceId, string inAppSecret) {
		}

		public virtual void SetLoggingEnabled(bool loggingEnabled) {
		}

		public virtual void SetResourcePath(string path) {
		}

		public abstract MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName);

		public abstract MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string productName);

		public abstract void QueryPaymentResponse(long messageId, System.Action<PaymentResponse> callback);

		public abstract void QueryPurchaseHistory(string serviceId, string appSecret, System.Action<List<PaymentResponse>> callback);

		public abstract string[] GetFetchedPriceData(string serviceId, string appSecret);

		public abstract bool IsSupportedOperator(string serviceId, string appSecret);

		public abstract void MakePayment(PaymentRequest request);

		public abstract long PullBroadcastMessageId();
	}
}
