/*
 * Draws the accumulated Unibill debug log in a fixed on-screen text area.
 */
using UnityEngine;
using Unibill;
using Unibill.Impl;

public class UnibillLogger : MonoBehaviour {

	void OnGUI()
	{
		GUI.TextArea(new Rect(1,1,300,400), UnibillScript.DebugLogString);
	}

}
