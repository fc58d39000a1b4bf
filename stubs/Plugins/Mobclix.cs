/*
 * Stand-in for the Mobclix Android ads plugin (not the real one): keeps whether a banner exists
 * and is visible and whether a full-screen ad is ready, and logs each change with Debug.Log.
 * Nothing is shown.
 */
using UnityEngine;

public enum MobclixAndroidAd
{
	AD_320x50
}

public static class MobclixAndroid
{
	public static bool isBannerVisible;
	public static int fullScreenAdsShown;

	private static bool m_hasBanner;
	private static bool m_fullScreenAdReady;

	/// <summary>
	/// Creates a visible banner at the given screen position (replacing any earlier one).
	/// </summary>
	public static void createBanner(MobclixAndroidAd a_type, float a_x, float a_y)
	{
		m_hasBanner = true;
		isBannerVisible = true;
		Debug.Log("Mobclix: banner " + a_type + " created at (" + a_x + ", " + a_y + "), visible");
	}

	/// <summary>
	/// Hides (true) or shows (false) the banner; does nothing without a banner.
	/// </summary>
	public static void hideBanner(bool a_shouldHide)
	{
		if (!m_hasBanner || isBannerVisible == !a_shouldHide)
		{
			return;
		}
		isBannerVisible = !a_shouldHide;
		Debug.Log("Mobclix: banner " + (isBannerVisible ? "shown" : "hidden"));
	}

	public static void requestFullScreenAd()
	{
		if (!m_fullScreenAdReady)
		{
			m_fullScreenAdReady = true;
			Debug.Log("Mobclix: full-screen ad ready");
		}
	}

	public static bool isFullScreenAdReady()
	{
		return m_fullScreenAdReady;
	}

	/// <summary>
	/// Shows the ready full-screen ad and uses it up; nothing happens when none is ready.
	/// </summary>
	public static void displayFullScreenAd()
	{
		if (!m_fullScreenAdReady)
		{
			return;
		}
		m_fullScreenAdReady = false;
		++fullScreenAdsShown;
		Debug.Log("Mobclix: full-screen ad shown");
	}

	/// <summary>
	/// 1.5 is a typical Android hdpi screen density (240 dpi / 160 dpi).
	/// </summary>
	public static float getScreenDensity()
	{
		return 1.5f;
	}
}

/// <summary>
/// The real plugin receives the ad callbacks on this object; here it only has to exist.
/// </summary>
public class MobclixAndroidManager : MonoBehaviour
{
}
