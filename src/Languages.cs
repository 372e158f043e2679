using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Language start-up: the strings of the chosen language and the font substitutes.
/// </summary>
public static class Languages
{
	/// <summary>
	/// Loads the chosen language (PlayerPrefs "Language", else the starting language) into the live
	/// Localization. Without one, Localization applies the same choice in its own Awake.
	/// </summary>
	public static void Init() {
		Localization localization = Localization.instance;
		if (localization == null) {
			return;
		}
		string language = localization.startingLanguage;
		if (PlayerPrefs.HasKey("Language")) {
			language = PlayerPrefs.GetString("Language");
		}
		localization.currentLanguage = language;
	}

	/// <summary>
	/// Fonts to use instead of the default ones per language. The shipped languages all use the
	/// default fonts, so the map stays empty.
	/// </summary>
	public static void SetReplacedFont() {
		GameData.replaceFontMapping = new Dictionary<string, UIFont>();
	}
}
