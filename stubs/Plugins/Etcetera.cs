/*
 * Stand-in for the Etcetera Android plugin (not the real one): askForReview counts its calls and
 * logs the review prompt when the count reaches launchesUntilPrompt. The hour limits and the
 * bundle id are not used.
 */
using UnityEngine;

public static class EtceteraAndroid
{
	public static int reviewRequestCount;

	public static void askForReview(int a_launchesUntilPrompt, int a_hoursUntilFirstPrompt, int a_hoursBetweenPrompts, string a_title, string a_message, string a_bundleId)
	{
		++reviewRequestCount;
		if (reviewRequestCount == a_launchesUntilPrompt)
		{
			Debug.Log("Etcetera: review prompt \"" + a_title + "\": " + a_message);
		}
	}
}
