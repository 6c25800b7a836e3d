// Stand-in for the AdMob plugin (AdmobVNTIS): no ad network exists here, so it keeps whether the banner
// is shown and logs each request, so that a run shows what the game asked for.
using UnityEngine;

public class AdmobVNTIS
{
	public static bool isBannerShown;

	public static void _showBanner()
	{
		isBannerShown = true;
		Engine.log.Add("ad: banner shown");
	}

	public static void _hideBanner()
	{
		isBannerShown = false;
		Engine.log.Add("ad: banner hidden");
	}
}

public class AdmobVNTIS_Interstitial
{
	public static void _showInterstitialImmediately() => Engine.log.Add("ad: interstitial shown");
}
