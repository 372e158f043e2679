using UnityEngine;

/// <summary>
/// Start-up hook for the QuavaBex branding partner.
/// </summary>
public static class QuavaBex
{
	public static void Initialize()
	{
		Debug.Log("QuavaBex: initialized");
	}
}
