// Stand-in for the Chartboost ads plugin: records and prints each interstitial request; no ad is shown.
using System.Collections.Generic;
using UnityEngine;

public static class Chartboost
{
	/// <summary>Every request, e.g. "interstitial RhinoDeath" or "cache RhinoDeath".</summary>
	public static readonly List<string> Requests = new List<string>();

	public static void showInterstitial(string location)
	{
		Record("interstitial " + location);
	}

	public static void cacheInterstitial(string location)
	{
		Record("cache " + location);
	}

	static void Record(string entry)
	{
		Requests.Add(entry);
		Engine.Print("Chartboost: " + entry);
	}
}
