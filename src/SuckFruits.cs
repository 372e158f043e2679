using UnityEngine;

/// <summary>
/// Adventure gadget script.
/// Used to initialize all non-player based magnet and pop gadgets.
/// Does not use the random toss hearts script.
/// Used for all sideKick magnets has client perference is to start from the start of the level rather than
/// from the current location of the magnet source.
/// 
/// Set linked to false to disable linking, always false for magnet.
/// </summary>
public class SuckFruits : Gadget {

    GameObject pObject;
    
    /// <summary>
    /// Magnet range and speed always come from the "Hippo" entry, whichever sidekick is active.
    /// </summary>
    protected override void SpecificInit()
    {
        //Base false to have fruits suck from start of level, set all pickups from now to true.
        pMagnetEnabled = true;
		
		//Line magnet so that it does not work from the spawning point when swapping on sideKick.
		pLinked = false;
        pMagnetRange = Data.Shared["PlayerSettings"].d["Hippo"].d["Range"].f;
        pMagnetSpeed = Data.Shared["PlayerSettings"].d["Hippo"].d["Speed"].f;
        pPickupList = Scripts.pickupManager.GetPickupList();
        pState = STATE.RUN;
        // Together with pSuckOffset, this aims the pull at a point ahead of and above the player.
        pFrontOnly = true;
		
		pSuckOffset = new Vector3(1.7f,1,0);

    }

    // Update is called once per frame
    protected override void SpecificUpdate () {
	
	}
}
