/// <summary>
/// Shows Chartboost interstitial ads at named locations.
/// </summary>
public static class ChartBoostScript
{
	public static void ShowInterstitial(string aLocation)
	{
		Chartboost.showInterstitial(aLocation);
	}

	// The death interstitial repeats after every completed run, so the caller asks for the next
	// one to be cached right away.
	public static void ShowInterstitial(string aLocation, bool aCacheNext)
	{
		Chartboost.showInterstitial(aLocation);
		if (aCacheNext)
		{
			Chartboost.cacheInterstitial(aLocation);
		}
	}
}
