using UnityEngine;
using System.Collections.Generic;

public static class GenericFunctionsScript {

	private static GameObject pFade;

	// Searches all descendants, inactive ones too; null when none has the name.
	public static GameObject FindChild(GameObject aRoot, string aName) {
		foreach(Transform tChild in aRoot.transform) {
			if(tChild.name == aName) {
				return tChild.gameObject;
			}
			GameObject tFound = FindChild(tChild.gameObject, aName);
			if(tFound != null) {
				return tFound;
			}
		}
		return null;
	}

	/// <summary>
	/// Plays a full-screen fade. When it ends, the fades that lead somewhere send their follow-up to the
	/// Interface object.
	/// </summary>
	public static void Fade(string aFadeName) {
		switch(aFadeName) {
		case "MenuToStart":
			PlayFade(Color.black, 0f, 1f, 0.5f, "StartAfterFade");
			break;
		case "FromZeroToWhiteRetry":
			PlayFade(Color.white, 0f, 1f, 0.5f, null);
			break;
		case "FromZeroToBlackQuit":
			PlayFade(Color.black, 0f, 1f, 0.5f, "QuitGame");
			break;
		case "FromZeroToBlackQuitApplication":
			PlayFade(Color.black, 0f, 1f, 0.5f, "QuitApplication");
			break;
		case "QuickWhiteZero":
			PlayFade(Color.white, 1f, 0f, 0.2f, null);
			break;
		default:
			Debug.LogWarning("No fade named " + aFadeName);
			break;
		}
	}

	static void PlayFade(Color aColor, float aFrom, float aTo, float aDuration, string aFollowUp) {
		GameObject tInterface = GameObject.Find("Interface");
		if(pFade == null) {
			pFade = new GameObject("Fade");
			pFade.AddComponent<UISprite>();
			pFade.AddComponent<TweenAlpha>();
			pFade.transform.parent = tInterface.transform;
		}
		pFade.GetComponent<UISprite>().color = aColor;

		TweenAlpha tTween = pFade.GetComponent<TweenAlpha>();
		tTween.from = aFrom;
		tTween.to = aTo;
		tTween.duration = aDuration;
		tTween.eventReceiver = tInterface;
		tTween.callWhenFinished = aFollowUp;
		tTween.Reset();
		tTween.Play(true);
	}

	// Replays the tweens on the object itself, not on its children.
	public static void ResetAnimations(GameObject aObject) {
		foreach(UITweener tTween in aObject.GetComponents<UITweener>()) {
			tTween.Reset();
			tTween.enabled = true;
		}
	}

	public static void SetChildrenActive(GameObject aObject, bool aActive) {
		foreach(Transform tChild in aObject.transform) {
			tChild.gameObject.SetActive(aActive);
		}
	}

	public static Vector3 VectorFromList(List<DicEntry> aList) {
		return new Vector3(aList[0].f, aList[1].f, aList[2].f);
	}

	// Alpha is 1 when the list holds only red, green and blue.
	public static Color ColorFromList(List<DicEntry> aList) {
		float tAlpha = aList.Count > 3 ? aList[3].f : 1f;
		return new Color(aList[0].f, aList[1].f, aList[2].f, tAlpha);
	}
}
