// Stand-in for the Chartboost ads plugin: prints each interstitial request; no ad is shown.
using UnityEngine;

public static class Chartboost
{
	public static void showInterstitial(string location)
	{
		Engine.Print("Chartboost: interstitial " + location);
	}

	public static void cacheInterstitial(string location)
	{
		Engine.Print("Chartboost: cache " + location);
	}
}
