using UnityEngine;
using System.Collections.Generic;

namespace mp {
	/// <summary>
	/// A mock implementation, useful for testing code that relies on the SDK.
	/// </summary>
	class MpMockBridge : MpBridge {
		private static MpMockBridge _instance;
		public static MpMockBridge instance {
			get {
				if (_instance == null) {
					_instance = new MpMockBridge();
				}
				return _instance;
			}
		}

		public override MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName) {
			// Can be modified to return something else for testing
			return MessageStatus.Billed;
		}
		
		public override MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string productName) {
			// Can be modified to return something else for testing
			return MessageStatus.Billed;
		}
		
		public override void QueryPaymentResponse(long messageId, System.Action<PaymentResponse> callback) {
			// Can be modified to return something else for testing
			callback(null);
		}

		public override void QueryPurchaseHistory(string serviceId, string appSecret, System.Action<List<PaymentResponse>> callback) {
			// Can be modified to return something else for testing
			callback(new List<PaymentResponse>());
		}

		public override string[] GetFetchedPriceData(string serviceId, string appSecret) {
			// Can be modified to return something else for testing
			return new string[0];
		}
		
		public override bool IsSupportedOperator(string serviceId, string appSecret) {
			// Can be modified to return something else for testing
			return true;
		}
		
		public override void MakePayment(PaymentRequest request) {
			// Empty as it requires SendMessage simulation with as it doesn't exist in the Java implementation
		}
		
		public override long PullBroadcastMessageId() {
			// Can be modified to return something else for testing
			return -1L;
		}
	}
}
