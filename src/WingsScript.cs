/*
 * Attaches a wings gadget to the player's spine bone and counts its uses; each UseGadget call
 * spends one and asks the player script to reset the gadget once none remain. The DoubleWings
 * upgrade sets the count from shared data.
 */
using UnityEngine;

public class WingsScript : Gadget
{
	private GameObject pObject;
	private int pUse = 1;

	public WingsScript()
	{
	}

	//Init
	//---------------------------------------------------------------//
	protected override void SpecificInit()
	{
		if (Data.Shared["Upgrades"].d["DoubleWings"].d["Active"].b)
			pUse = Data.Shared["Upgrades"].d["DoubleWings"].d["Multiply"].i;

		pLinked = false;
		pObject = GenericFunctionsScript.FindChild(GameData.player.playerScript.PlayerTransform.gameObject, "RhinoPlayer Spine");
		
		transform.position = new Vector3(0f, 0f, 0f);
		transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
		transform.parent = pObject.transform;
		// Zeroed after parenting so the wings sit at the bone's origin.
		transform.localPosition = new Vector3(0f, 0f, 0f);
		transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
		transform.localRotation = Quaternion.Euler(90f, 270f, 0f);

		Scripts.audioManager.PlaySFX("Misc/WingsSpawn", 1f);
	}

	//Update
	//---------------------------------------------------------------//
	protected override void SpecificUpdate()
	{
	}

	public override void UseGadget()
	{
		pUse--;
		Scripts.audioManager.PlaySFX("Misc/WingsActivate", 1f);

		if (pUse <= 0)
			GameData.player.playerScript.ResetGadget();
	}
	
	public override bool isUseable()
	{
		// False once all uses are spent, e.g. after two calls when DoubleWings gives 2.
		if (pUse <= 0)
			return false;
		else
			return true;
	}
}
