// Stand-in for the analytics service (GoogleAnalyticsV4): each screen view and event the game
// logs is printed instead of sent.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogScreen (string title)
	{
		Console.WriteLine ("[analytics] screen " + title);
	}

	public void LogEvent (string eventCategory, string eventAction, string eventLabel, long value)
	{
		Console.WriteLine ("[analytics] event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
