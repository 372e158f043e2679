/*
 * On start, enables the collider and label localization of six level buttons found by name, sets
 * each image to its level sprite, then shows the unlock label on the sixth button.
 */
using UnityEngine;

public class SelectLevelPanel : MonoBehaviour
{
	public GameObject selectLevelXButton;

	public BoxCollider selectLevelXButtonBC;

	public UISprite selectLevelXButtonImage;

	private void Start()
	{
		// Runs for i = 1 through 6; for example, i = 3 finds SelectLevel3Button and sets sprite
		// Level3.
		for (int i = 1; i < 7; i++)
		{
			selectLevelXButton = GameObject.Find("SelectLevel" + i + "Button");
			selectLevelXButtonBC = selectLevelXButton.GetComponent<BoxCollider>();
			selectLevelXButtonBC.enabled = true;
			selectLevelXButtonImage = selectLevelXButton.transform.Find("Image").GetComponent<UISprite>();
			selectLevelXButtonImage.spriteName = "Level" + i;
			selectLevelXButton.transform.Find("Label").GetComponent<UILocalize>().enabled = true;
		}
		selectLevelXButton = GameObject.Find("SelectLevel6Button");
		selectLevelXButton.transform.Find("LabelUnlock").gameObject.SetActive(true);
	}

	private void Update()
	{
	}
}
