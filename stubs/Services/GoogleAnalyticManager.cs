// Stand-in for the Google Analytics service: logs the events and screens it would report.
using UnityEngine;

public class GoogleAnalyticManager : MonoBehaviour
{
	// The last event reported, as "category: label".
	public string lastEvent;

	public void ReportEvent(EventCategory category, string label)
	{
		lastEvent = category + ": " + label;
		Debug.Log("Analytics event " + lastEvent);
	}

	public void LogScreen(string screen) { Debug.Log("Analytics screen " + screen); }
}
