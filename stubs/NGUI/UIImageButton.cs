// Stand-in for NGUI's UIImageButton: swaps the sprite of its UISprite between normal, hover and pressed.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void OnEnable()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		// Skipped while unset: here the fields are filled in after the component is added.
		if (target != null && !string.IsNullOrEmpty(normalSprite)) target.spriteName = normalSprite;
	}

	void OnPress(bool isPressed)
	{
		if (enabled && target != null) target.spriteName = isPressed ? pressedSprite : normalSprite;
	}
}
