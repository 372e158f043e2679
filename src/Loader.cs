using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asset access through the asset bundles. A bundle is opened the first time it is needed; assets are
/// found by their file name, so a folder in the path does not matter.
/// </summary>
public static class Loader {

	// Seconds before a spawned particle effect removes itself.
	const float pParticleLifetime = 2f;

	// Open bundles by folder, so a different data folder opens them anew.
	static Dictionary<string, AssetBundle> pBundles = new Dictionary<string, AssetBundle>();
	static List<string> pBundleNames = new List<string>();

	// Opens the bundle on first use; null when there is no such bundle.
	static AssetBundle GetBundle(string aBundleName) {
		string tFolder = Application.dataPath + "/Resources/BundleAssets/" + aBundleName;
		AssetBundle tBundle;
		if(!pBundles.TryGetValue(tFolder, out tBundle) || tBundle == null) {
			tBundle = AssetBundle.CreateFromFile(tFolder);
			pBundles[tFolder] = tBundle;
		}
		if(!pBundleNames.Contains(aBundleName)) {
			pBundleNames.Add(aBundleName);
		}
		return tBundle;
	}

	static GameObject LoadPrefab(string aBundleName, string aPath) {
		AssetBundle tBundle = GetBundle(aBundleName);
		if(tBundle == null) {
			return null;
		}
		return tBundle.Load(aPath) as GameObject;
	}

	static string FileName(string aPath) {
		return aPath.Substring(aPath.LastIndexOf('/') + 1);
	}

	// A new instance of the prefab; a blank object of that name when the bundle lacks it.
	public static GameObject LoadGameObject(string aBundleName, string aPath) {
		GameObject tPrefab = LoadPrefab(aBundleName, aPath);
		if(tPrefab == null) {
			Debug.LogWarning("Loader: " + aPath + " not found in " + aBundleName);
			return new GameObject(FileName(aPath));
		}
		return (GameObject)Object.Instantiate(tPrefab);
	}

	// A new instance of one part of a prefab, or null when the prefab has no part of that name.
	public static GameObject LoadChildObject(string aBundleName, string aPath, string aChildName) {
		GameObject tPrefab = LoadPrefab(aBundleName, aPath);
		if(tPrefab == null) {
			return null;
		}
		GameObject tChild = GenericFunctionsScript.FindChild(tPrefab, aChildName);
		if(tChild == null) {
			return null;
		}
		return (GameObject)Object.Instantiate(tChild);
	}

	public static Material LoadMaterial(string aBundleName, string aPath) {
		AssetBundle tBundle = GetBundle(aBundleName);
		if(tBundle == null) {
			return null;
		}
		return tBundle.Load(aPath, typeof(Material)) as Material;
	}

	public static Texture LoadTexture(string aBundleName, string aPath) {
		AssetBundle tBundle = GetBundle(aBundleName);
		if(tBundle == null) {
			return null;
		}
		return tBundle.Load(aPath, typeof(Texture)) as Texture;
	}

	/// <summary>
	/// A new instance named exactly aName from whichever bundle holds it: the scene's required bundles,
	/// the current world's bundle and any bundle opened before. Null when none has it.
	/// </summary>
	public static GameObject LoadPoolObject(string aName) {
		foreach(BundleEntry tEntry in Data.requiredBundles) {
			GetBundle(tEntry.name);
		}
		GetBundle("World" + GameData.world);

		foreach(string tBundleName in pBundleNames) {
			AssetBundle tBundle = GetBundle(tBundleName);
			if(tBundle != null && tBundle.Contains(aName)) {
				GameObject tObject = (GameObject)Object.Instantiate(tBundle.Load(aName));
				tObject.name = aName;
				return tObject;
			}
		}
		return null;
	}

	public static void LoadParticle(string aName, Transform aAt) {
		LoadParticle(aName, aAt, null);
	}

	/// <summary>
	/// Spawns the effect "Particle<aName>_Prefab" at aAt, under aParent or else the level's effect
	/// group, and removes it after a while. Names without an effect are ignored: callers pass obstacle
	/// and pickup names as they are.
	/// </summary>
	public static void LoadParticle(string aName, Transform aAt, Transform aParent) {
		if(string.IsNullOrEmpty(aName)) {
			return;
		}
		GameObject tPrefab = LoadPrefab("Shared", "Particle" + aName + "_Prefab");
		if(tPrefab == null) {
			return;
		}
		GameObject tEffect = (GameObject)Object.Instantiate(tPrefab);
		tEffect.transform.position = aAt.position;
		tEffect.transform.rotation = aAt.rotation;
		if(aParent != null) {
			tEffect.transform.parent = aParent;
		} else if(LevelScript.effectGroup != null) {
			tEffect.transform.parent = LevelScript.effectGroup.transform;
		}
		Object.Destroy(tEffect, pParticleLifetime);
	}
}
