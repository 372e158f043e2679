using UnityEngine;

public static class GameObjectExtensions {

	// Puts the object and everything below it on the layer.
	public static void SetLayerRecursively(this GameObject aObject, int aLayer) {
		aObject.layer = aLayer;
		foreach(Transform tChild in aObject.transform) {
			tChild.gameObject.SetLayerRecursively(aLayer);
		}
	}
}
