/*
 * Stand-in for the Reign plug-in (ads, message boxes, store pages): plain, it prints what the
 * real one would show. A message box waits for the player's ok or cancel.
 */
using System;
using UnityEngine;
using Headless;

namespace Reign {
	public enum AdGravity {
		Bottom,
		BottomCenter,
		TopCenter
	}

	public enum AdAPIs {
		AdMof,
		AdMofAsync,
		BlackBerryAdvertising
	}

	public enum AdEvents {
		Refreshed,
		Clicked,
		Error
	}

	public enum Win8_MicrosoftAdvertising_AdSize {
		Rectangle_300x250
	}

	public enum WP8_MicrosoftAdvertising_AdSize {
		Portrait_300x50
	}

	public enum WP8_AdMob_AdSize {
		Banner
	}

	public enum BB10_BlackBerryAdvertising_AdSize {
		Banner_320x50
	}

	public enum iOS_AdMob_AdSize {
		Banner
	}

	public enum Android_AdMob_AdSize {
		Banner
	}

	public enum Android_AmazonAds_AdSize {
		_320x50
	}

	public delegate void AdEventCallbackMethod(AdEvents adEvent, string eventMessage);

	public delegate void AdCreatedCallbackMethod(bool succeeded);

	public class AdDesc {
		public bool Testing;
		public bool Visible;
		public AdEventCallbackMethod EventCallback;
		public AdAPIs Editor_AdAPI;
		public AdGravity Editor_AdGravity;
		public int Editor_AdHeight;
		public int Editor_AdWidth;
		public string Editor_MillennialMediaAdvertising_APID;
		public AdGravity Editor_MillennialMediaAdvertising_AdGravity;
		public float Editor_GuiAdScale;
		public AdAPIs Win8_AdAPI;
		public string Win8_MicrosoftAdvertising_ApplicationID;
		public string Win8_MicrosoftAdvertising_UnitID;
		public AdGravity Win8_MicrosoftAdvertising_AdGravity;
		public Win8_MicrosoftAdvertising_AdSize Win8_MicrosoftAdvertising_AdSize;
		public AdAPIs WP8_AdAPI;
		public string WP8_MicrosoftAdvertising_ApplicationID;
		public string WP8_MicrosoftAdvertising_UnitID;
		public AdGravity WP8_MicrosoftAdvertising_AdGravity;
		public WP8_MicrosoftAdvertising_AdSize WP8_MicrosoftAdvertising_AdSize;
		public string WP8_AdMob_UnitID;
		public AdGravity WP8_AdMob_AdGravity;
		public WP8_AdMob_AdSize WP8_AdMob_AdSize;
		public AdAPIs BB10_AdAPI;
		public string BB10_BlackBerryAdvertising_ZoneID;
		public AdGravity BB10_BlackBerryAdvertising_AdGravity;
		public BB10_BlackBerryAdvertising_AdSize BB10_BlackBerryAdvertising_AdSize;
		public string BB10_MillennialMediaAdvertising_APID;
		public AdGravity BB10_MillennialMediaAdvertising_AdGravity;
		public float BB10_GuiAdScale;
		public AdAPIs iOS_AdAPI;
		public AdGravity iOS_iAd_AdGravity;
		public AdGravity iOS_AdMob_AdGravity;
		public string iOS_AdMob_UnitID;
		public iOS_AdMob_AdSize iOS_AdMob_AdSize;
		public AdAPIs Android_AdAPI;
		public string Android_AdMob_UnitID;
		public AdGravity Android_AdMob_AdGravity;
		public Android_AdMob_AdSize Android_AdMob_AdSize;
		public string Android_AmazonAds_ApplicationKey;
		public Android_AmazonAds_AdSize Android_AmazonAds_AdSize;
		public AdGravity Android_AmazonAds_AdGravity;
	}

	/// <summary>
	/// A banner that prints where it stands and whether it shows.
	/// </summary>
	public class Ad {
		AdGravity gravity;
		bool visible;

		internal Ad(AdDesc desc) {
			gravity = desc.Android_AdMob_AdGravity;
			visible = desc.Visible;
		}

		public bool Visible {
			get { return visible; }
			set {
				visible = value;
				Debug.Log("ad: banner " + (visible ? "visible" : "hidden") + " at " + gravity);
			}
		}

		public void SetGravity(AdGravity gravity) {
			this.gravity = gravity;
			Debug.Log("ad: banner moved to " + gravity);
		}

		public void Refresh() {
			Debug.Log("ad: banner refreshed");
		}
	}

	public static class AdManager {
		public static Ad CreateAd(AdDesc desc, AdCreatedCallbackMethod createdCallback) {
			Ad ad = new Ad(desc);
			Debug.Log("ad: banner created for unit " + desc.Android_AdMob_UnitID);
			createdCallback(true);
			return ad;
		}
	}

	public enum MessageBoxTypes {
		Ok,
		OkCancel
	}

	public enum MessageBoxResult {
		Ok,
		Cancel,
		Positive,
		Negative
	}

	public delegate void MessageBoxCallback(MessageBoxResult result);

	public static class MessageBoxManager {
		/// <summary>
		/// Opens a box; the player's ok or cancel answers it through the callback.
		/// </summary>
		public static void Show(string title, string message, MessageBoxTypes type, MessageBoxCallback callback) {
			Player.OpenDialog("message box: " + title + " - " + message + (type == MessageBoxTypes.OkCancel ? " [ok/cancel]" : " [ok]"),
				null, () => callback(MessageBoxResult.Ok), type == MessageBoxTypes.OkCancel ? () => callback(MessageBoxResult.Cancel) : (Action)null);
		}
	}

	public enum MarketingStores {
		GooglePlay
	}

	public class MarketingDesc {
		public string Editor_URL;
		public string Win8_PackageFamilyName;
		public string iOS_AppID;
		public string BB10_AppID;
		public MarketingStores Android_MarketingStore;
		public string Android_GooglePlay_BundleID;
	}

	public static class MarketingManager {
		public static void OpenStoreForReview(MarketingDesc desc) {
			Debug.Log("store: review page https://play.google.com/store/apps/details?id=" + desc.Android_GooglePlay_BundleID);
		}
	}
}

/// <summary>
/// Reign's interstitial demo script: keeps one interstitial ad that the game caches.
/// </summary>
public class InterstitialAdDemo : MonoBehaviour {
	public class Interstitial {
		public void Cache() {
			Debug.Log("ad: interstitial cached");
		}
	}

	public static InterstitialAdDemo Singleton { get; private set; }
	public static Interstitial ad;

	void Awake() {
		if (Singleton != null) {
			Destroy(gameObject);
			return;
		}
		Singleton = this;
		DontDestroyOnLoad(gameObject);
		ad = new Interstitial();
	}
}
