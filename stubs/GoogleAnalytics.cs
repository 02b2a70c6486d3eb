/*
 * Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3, EventHitBuilder): plain, it
 * prints each hit.
 */
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public string productName;
	public string bundleIdentifier;
	public string androidTrackingCode;
	public string otherTrackingCode;

	public void LogScreen(string title) {
		Debug.Log("analytics: " + androidTrackingCode + " screen " + title);
	}

	public void LogEvent(EventHitBuilder builder) {
		Debug.Log("analytics: " + androidTrackingCode + " event " + builder.category + " / " + builder.action + " / " + builder.label + " / " + builder.value);
	}

	public void Dispose() {
		Debug.Log("analytics: " + androidTrackingCode + " session closed");
	}
}

public class EventHitBuilder {
	internal string category;
	internal string action;
	internal string label;
	internal long value;

	public EventHitBuilder SetEventCategory(string eventCategory) {
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction) {
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel) {
		label = eventLabel;
		return this;
	}

	public EventHitBuilder SetEventValue(long eventValue) {
		value = eventValue;
		return this;
	}
}
