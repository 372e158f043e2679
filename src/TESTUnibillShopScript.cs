/*
 * Debug shop drawn with the immediate-mode GUI. Each item Unibiller reports at Awake gets a button
 * that starts its purchase, and a Close button removes only this component.
 */
using UnityEngine;

public class TESTUnibillShopScript : MonoBehaviour
{
	private PurchasableItem[] pItems;

	private void Awake()
	{
		// Get all products
	
		pItems = Unibiller.AllPurchasableItems;
	}
	
	private void OnGUI() 
	{
		float tHeight = Screen.height * 0.35f;

		GUI.TextArea(new Rect(Screen.width*0.3f, Screen.height*0.2f, (Screen.width*0.4f), Screen.height*0.1f), "Buy items:");
		
		//Display purchase items
		foreach (PurchasableItem item in pItems) 
		{
			if (GUI.Button(new Rect(Screen.width*0.15f, tHeight, (Screen.width*0.7f), Screen.height*0.1f), item.name + " - " + item.localizedTitle + " - " + item.localizedDescription + " - " + item.localizedPriceString))
			{
				//Start purchase sequence.
				Unibiller.initiatePurchase(item);
			}
			
			// Rows are 10% of screen height apart, starting at 35%: with height 1000 and three
			// items, the buttons sit at 350, 450 and 550, and Close at 670.
			tHeight = tHeight + (Screen.height*0.1f);
		}

		tHeight = tHeight + (Screen.height*0.02f);

		//Close button
		if (GUI.Button(new Rect(Screen.width*0.35f, tHeight, (Screen.width*0.3f), Screen.height*0.1f), "Close"))
		{
			//Close shop.
			Destroy(this);
		}
	}
}
