/*
 * Restarts every UITweener on this panel, and on its children when includeChildren is set, each
 * time the panel is enabled and whenever the J key is released. The other lifecycle callbacks only
 * log.
 */
using UnityEngine;

public class GameOverPanel : MonoBehaviour {
	
	public bool includeChildren=true;
	
	// Debug when script is awake, started, etc.
	void Awake()
	{
		Debug.Log(name + "is awake!");
	}

	void Start()
	{
		Debug.Log(name + "has started!");
	}
	
	void OnEnable()
	{
		ResetAnimations(gameObject);
		Debug.Log(name + "has enabled");		
	}
	
	void Update()
	{
		if (Input.GetKeyUp("j")) {
			ResetAnimations(gameObject);
		}
	}
	
	void OnDisable()
	{
		Debug.Log(name + "has disabled");
	}
	
	public void ResetAnimations(GameObject go)
	{
		Debug.Log("ResetAnimations called for: "+go.name);

		// GetComponentsInChildren also returns tweens on the panel object itself, so turning
		// includeChildren off narrows the search to that single object.
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();

		if(tweens.Length == 0)
		{
			Debug.Log("No tweens found in children!");
		}
		else
		{
			for (int i = 0, imax=tweens.Length; i < imax; ++i)
			{
				UITweener tween = tweens[i];
				// Reset puts the tween back at its start, and enabling it lets it play from there
				// again.
				tween.Reset();
				tween.enabled = true;
				Debug.Log("Tween found and reset");
			}
		}
	}
}
