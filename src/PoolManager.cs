using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps objects that are out of use, by name, for the level's tiles, obstacles and pickups. Instances
/// carry the requested name without "(Clone)", since callers read the data key from the name.
/// </summary>
public class PoolManager {

	private Dictionary<string, List<GameObject>> pPool = new Dictionary<string, List<GameObject>>();

	// A pooled or new instance; null when no bundle holds the name.
	public GameObject GetObject(string aName, bool aActivate) {
		GameObject tObject = null;
		List<GameObject> tList;
		if(pPool.TryGetValue(aName, out tList)) {
			// Objects destroyed while in the pool are dropped.
			while(tObject == null && tList.Count > 0) {
				tObject = tList[tList.Count - 1];
				tList.RemoveAt(tList.Count - 1);
			}
		}
		if(tObject == null) {
			tObject = Loader.LoadPoolObject(aName);
			if(tObject == null) {
				return null;
			}
		}
		tObject.SetActive(aActivate);
		return tObject;
	}

	// Takes any object, also ones the pool did not hand out.
	public void ReturnToPool(GameObject aObject) {
		aObject.SetActive(false);
		List<GameObject> tList;
		if(!pPool.TryGetValue(aObject.name, out tList)) {
			tList = new List<GameObject>();
			pPool.Add(aObject.name, tList);
		}
		if(!tList.Contains(aObject)) {
			tList.Add(aObject);
		}
	}
}
