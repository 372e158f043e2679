// Stand-in for the SelriVo branding partner's SDK start-up: prints that it started; nothing else is done.
using UnityEngine;

public static class SelriVoScript
{
	public static void Initialize()
	{
		Debug.Log("SelriVo: initialized");
	}
}
