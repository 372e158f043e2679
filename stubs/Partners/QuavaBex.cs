// Stand-in for the QuavaBex branding partner's SDK start-up: prints that it started; nothing else is done.
using UnityEngine;

public static class QuavaBex
{
	public static void Initialize()
	{
		Debug.Log("QuavaBex: initialized");
	}
}
