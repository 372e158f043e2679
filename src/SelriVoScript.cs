using UnityEngine;

/// <summary>
/// Start-up hook for the SelriVo branding partner.
/// </summary>
public static class SelriVoScript
{
	public static void Initialize()
	{
		Debug.Log("SelriVo: initialized");
	}
}
