/*
 * Drives Mobclix banner and full-screen ads through one shared instance in current. Awake creates
 * the Mobclix manager object, and Start creates a 320x50 banner centered at the top or bottom. The
 * public calls reach the plugin only while isAdsEnabled is true. While the banner should be
 * hidden, Update resends the hide call once a second.
 */
using UnityEngine;

public class CU_Ads : MonoBehaviour 
{
	public enum AdPosition
	{
		TOP_CENTERED,
		BTM_CENTERED
	}
	public static CU_Ads current;

	public AdPosition adPosition;
	/// <summary>
	/// When false, every request, show and hide call does nothing, though isFullScreenAdReady still
	/// queries the plugin.
	/// </summary>
	public bool isAdsEnabled = true;
	
	/// <summary>
	/// Starts true, so Update keeps the banner hidden from the start until ShowBanner clears it.
	/// </summary>
	private bool m_adBannerShouldBeHidden = true;
	private float m_timeTillNextCheck = 1f;
	
	public bool isFullScreenAdReady
	{
		get { return MobclixAndroid.isFullScreenAdReady(); }
	}
	private void Awake()
	{
		if (current != null)
		{
			Debug.Log("CU_Ads already exists : ONLY ONE IS ALLOWED");
		}
		current = this;
		
		PlatformDep_Awake();
	}

	private void Start()
	{
		PlatformDep_Start();
	}
	
	public void RequestFullScreenAd()
	{
		if (isAdsEnabled)
		{
			PlatformDep_RequestFullScreenAd();
		}
	}
	public void ShowFullScreenAd()
	{
		if (isAdsEnabled)
		{
				PlatformDep_ShowFullScreenAd();
		}
	}
	
	public void ShowBanner()
	{
		if (isAdsEnabled)
		{
			PlatformDep_ShowBanner();
			m_adBannerShouldBeHidden = false;
		}
	}
	
	public void HideBanner()
	{
		if (isAdsEnabled)
		{
			m_adBannerShouldBeHidden = true;
			PlatformDep_HideBanner();
		}
	}
	
	private void Update()
	{
		if (m_adBannerShouldBeHidden)
		{
			// Counts down one second at a time, so a hidden banner is told to hide again about
			// once per second.
			m_timeTillNextCheck -= Time.deltaTime;
			if (m_timeTillNextCheck <= 0f)
			{
				PlatformDep_HideBanner();
				m_timeTillNextCheck = 1f;
			}
		}
	}
	
	private void PlatformDep_Awake()
	{
    	new GameObject("MobclixAndroidManager").AddComponent<MobclixAndroidManager>();
	}
	
	private void PlatformDep_Start()
	{
		float density = MobclixAndroid.getScreenDensity();
		
		switch(adPosition)
		{
		case AdPosition.TOP_CENTERED:
			// Centers the banner by subtracting its 160 unit half width scaled by screen density.
			// Screen.width/2 is integer division: a width of 800 at density 1.5 gives x = 400 -
			// 240 = 160.
			MobclixAndroid.createBanner(MobclixAndroidAd.AD_320x50, Screen.width/2 - (160f * density), 0f);
			break;
		case AdPosition.BTM_CENTERED:
			// Subtracts the banner height scaled by density: a height of 480 at density 1.5 gives
			// y = 480 - 75 = 405.
			MobclixAndroid.createBanner(MobclixAndroidAd.AD_320x50, Screen.width/2 - (160f * density), Screen.height - (50f * density));
			break;
		}
	}
	
	private void PlatformDep_RequestFullScreenAd()
	{
		MobclixAndroid.requestFullScreenAd();
	}
	
	private void PlatformDep_ShowFullScreenAd()
	{
		MobclixAndroid.displayFullScreenAd();
	}

	private void PlatformDep_ShowBanner()
	{
		MobclixAndroid.hideBanner(false);
	}
	private void PlatformDep_HideBanner()
	{
		MobclixAndroid.hideBanner(true);
	}
}
