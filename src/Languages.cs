using System.Collections.Generic;

/// <summary>
/// Language start-up: the strings of the chosen language and the font substitutes.
/// </summary>
public static class Languages
{
	/// <summary>
	/// Nothing to load yet: this runs in the Loading scene, and the Level scene's Localization loads the
	/// chosen language (PlayerPrefs "Language", else its starting language) in its own Awake.
	/// </summary>
	public static void Init() {
	}

	/// <summary>
	/// Fonts to use instead of the default ones per language. The shipped languages all use the
	/// default fonts, so the map stays empty.
	/// </summary>
	public static void SetReplacedFont() {
		GameData.replaceFontMapping = new Dictionary<string, UIFont>();
	}
}
