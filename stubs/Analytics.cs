// Stand-in for the analytics plug-in (Google Universal Analytics for Unity) that GameManager and
// NewPopupMenu call. Not the plug-in's code: it keeps the player's opt-out in PlayerPrefs and records
// the hits it would send instead of sending them; none are recorded once the player opted out.
using System.Collections.Generic;
using UnityEngine;

public class Analytics
{
	const string OptOutKey = "analytics_disabledByUserOptOut";

	public static readonly Analytics gua = new Analytics();
	public readonly List<string> sentHits = new List<string>();

	public static void setPlayerPref_disableAnalyticsByUserOptOut(bool disable)
	{
		PlayerPrefs.SetInt(OptOutKey, disable ? 1 : 0);
	}

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		if (PlayerPrefs.GetInt(OptOutKey) == 1) return;
		sentHits.Add(eventCategory + "|" + eventAction + "|" + eventLabel + "|" + eventValue);
	}
}
