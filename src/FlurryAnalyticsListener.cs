using UnityEngine;

/// <summary>
/// This script should be attached to something persistent in the initial scene.
/// </summary>
public class FlurryAnalyticsListener : MonoBehaviour 
{
	/// <summary>
	/// Start a blank session as soon as possible.
	/// </summary>

	private static bool _instanceFound = false;

	void Awake()
	{
		// The static flag keeps only the first listener. Copies created when the scene loads again
		// destroy themselves.
		if(_instanceFound)
		{
			Destroy(this.gameObject);
			return;
		}
		_instanceFound = true;
		DontDestroyOnLoad(this);
		FlurryAnalytics.Instance();
	}
}
