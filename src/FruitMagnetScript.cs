/*
 * Attaches a magnet gadget to the player's spine bone. It reads its pull range and speed from
 * data, and the range is multiplied when the upgrade is active. The pulling itself is done in
 * Gadget.Update, so SpecificUpdate is empty.
 */
using UnityEngine;

public class FruitMagnetScript : Gadget {
	private GameObject pObject;

	protected override void SpecificInit () {

		pMagnetEnabled = true;
		pLinked = false;
		// Gadget.Update compares this value with a squared distance, so a range of 9 reaches 3
		// units.
		pMagnetRange = Data.Shared["Gadget"].d["FruitMagnet"].d["Range"].f;
        if (Data.Shared["Upgrades"].d["MagnetSuperStrength"].d["Active"].b)
        {
            pMagnetRange *= Data.Shared["Upgrades"].d["MagnetSuperStrength"].d["Multiply"].f;
        }
		pMagnetSpeed = Data.Shared["Gadget"].d["FruitMagnet"].d["Speed"].f;
		pPickupList = Scripts.pickupManager.GetPickupList();
		pState = STATE.RUN;

        pObject = GenericFunctionsScript.FindChild(GameData.player.playerScript.PlayerTransform.gameObject, "RhinoPlayer Spine");

        transform.position = new Vector3();
        transform.rotation = new Quaternion();
        transform.parent = pObject.transform;
        transform.localPosition = new Vector3();
        transform.localRotation = new Quaternion();
        // The local transform is reset after parenting so the magnet sits on the bone with a fixed
        // rotation, whatever the bone's pose.
        transform.localRotation = Quaternion.Euler(90.0f, 270.0f, 0.0f);
        transform.localScale = new Vector3(1,1,1);
		Scripts.audioManager.PlaySFX("Misc/FruitMagnetSpawn", 1.0f);
	}

	protected override void SpecificUpdate(){}
}
