/*
 * Sends game events to a GoogleAnalyticsV3 tracker through a singleton that the Instance getter
 * looks up in the scene on every access, creating an object with both components when none exists.
 * Start copies the game name, bundle id and tracking codes from GameStateManager.ManifestData into
 * the tracker and logs the loaded scene as a screen. The four static Log methods differ only in
 * the event category they send.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	public GoogleAnalyticsV3 googleAnalytics;

	private static AnalyticsManager _instance;
	public static AnalyticsManager Instance
	{
		get 
            { 
			_instance = FindObjectOfType<AnalyticsManager>(); 
			if(_instance == null)
			{
				GameObject obj = new GameObject ("AnalyticsManager");
				_instance = obj.AddComponent<AnalyticsManager> ();
				// The tracker is attached and assigned here because every static Log method reads
				// Instance.googleAnalytics directly and would fail on a null field.
				_instance.googleAnalytics = obj.AddComponent<GoogleAnalyticsV3> ();
			}
			return _instance;
		}
	}

	public void Start()
	{
		if(_instance == null)
		{
			_instance = this;
		}
		if(googleAnalytics != null)
		{
			googleAnalytics.productName = GameStateManager.ManifestData.gameName;
			googleAnalytics.bundleIdentifier = GameStateManager.ManifestData.bundleId;
			googleAnalytics.androidTrackingCode=GameStateManager.ManifestData.AND_analyticsID;
			googleAnalytics.otherTrackingCode = GameStateManager.ManifestData.WP_analyticsID;
			
			googleAnalytics.LogScreen(Application.loadedLevelName);
		}
	}

	public static void LogEvent(string nameEvent, int value)
	{
		// The integer goes out twice, as label text and as the numeric value: LogEvent("x", 5)
		// sends action "x", label "5" and value 5.
		Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                          .SetEventCategory("DataGame")
                                          .SetEventAction(nameEvent)
                                          .SetEventLabel(value.ToString())
                                          .SetEventValue(value));
	}

	public static void LogScore(string nameEvent, int value)
	{
		Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                          .SetEventCategory("GameOver")
                                          .SetEventAction(nameEvent)
                                          .SetEventLabel(value.ToString())
                                          .SetEventValue(value));
	}

	public static void LogShop(string nameEvent, int value)
	{
		Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                          .SetEventCategory("Shop")
                                          .SetEventAction(nameEvent)
                                          .SetEventLabel(value.ToString())
                                          .SetEventValue(value));
	}

	public static void LogChangeRoom(string nameEvent, int value)
	{
		Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                          .SetEventCategory("Change Room")
                                          .SetEventAction(nameEvent)
                                          .SetEventLabel(value.ToString())
                                          .SetEventValue(value));
	}
}
