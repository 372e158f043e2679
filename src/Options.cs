using UnityEngine;

public static class Options {

	// Quality levels used for the detail setting (Unity's "Fastest" and "Fantastic").
	const int pLowQuality = 0;
	const int pHighQuality = 5;

	// Applies the detail setting and, when one is set, the frame rate.
	public static void SetVisuals() {
		QualitySettings.SetQualityLevel(Data.highDetails ? pHighQuality : pLowQuality);
		if(Data.targetFrameRate != -1) {
			Application.targetFrameRate = Data.targetFrameRate;
		}
	}

	public static void ToggleFullScreen() {
		Screen.fullScreen = !Screen.fullScreen;
	}

	// Turns on the gesture input that TouchInputGetter listens to.
	public static void EnableTouch() {
		EasyTouch.SetEnabled(true);
	}
}
