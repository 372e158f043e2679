// Stand-in for NGUI's UILocalize: sets its label's text from Localization by key.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted = false;

	void OnEnable()
	{
		if (mStarted) Localize();
	}

	void Start()
	{
		mStarted = true;
		Localize();
	}

	void OnLocalize(Localization loc)
	{
		Localize();
	}

	public void Localize()
	{
		Localization loc = Localization.instance;
		UILabel lbl = GetComponent<UILabel>();
		if (loc == null || lbl == null) return;
		// An empty key takes the label's own text as the key, as NGUI does.
		if (string.IsNullOrEmpty(key)) key = lbl.text;
		lbl.text = loc.Get(key);
	}
}
