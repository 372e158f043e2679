// Stand-in for NGUI 2.x's Localization: loads <dataPath>/Localization/<language>.txt ("key = value" lines).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public static Localization instance { get { return mInstance; } }

	public string startingLanguage = "English";

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			string path = Path.Combine(Application.dataPath, "Localization", value + ".txt");
			if (string.IsNullOrEmpty(value) || !File.Exists(path))
			{
				Debug.LogWarning("Localization: no table for language '" + value + "'");
				mDictionary.Clear();
				return;
			}
			mDictionary = ReadDictionary(path);
			mLanguage = value;
			PlayerPrefs.SetString("Language", mLanguage);
			Broadcast();
		}
	}

	void Awake()
	{
		mInstance = this;
		currentLanguage = PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetString("Language") : startingLanguage;
	}

	void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	public string Get(string key)
	{
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}

	static Dictionary<string, string> ReadDictionary(string path)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(path))
		{
			if (line.TrimStart().StartsWith("//")) continue;
			int split = line.IndexOf('=');
			if (split < 0) continue;
			dict[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}

	// Like UIRoot.Broadcast("OnLocalize"): every UILocalize refreshes its label.
	void Broadcast()
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			go.SendMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
