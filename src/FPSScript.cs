using UnityEngine;

/// <summary>
/// Debug overlay: frames per second over the last half second of real time.
/// </summary>
public class FPSScript : MonoBehaviour {

	private int pFrames;
	private float pStart;
	private float pFps;

	void Start() {
		pStart = Time.realtimeSinceStartup;
	}

	void Update() {
		pFrames++;
		float tElapsed = Time.realtimeSinceStartup - pStart;
		if(tElapsed >= 0.5f) {
			pFps = pFrames / tElapsed;
			pFrames = 0;
			pStart = Time.realtimeSinceStartup;
		}
	}

	void OnGUI() {
		GUI.Label(new Rect(10, 10, 120, 20), pFps.ToString("0.0") + " FPS");
	}
}
