/*
 * Moves and rescales this object to set local values once the branding field contains the current
 * branding, then disables itself so Update stops checking.
 */
using System;
using UnityEngine;

public class Retransform : MonoBehaviour
{
	public string branding;

	public Vector3 newPosition;

	public Vector3 newScale;

	private void Start()
	{
		checkTransform();
	}

	private void Update()
	{
		checkTransform();
	}

	public void checkTransform()
	{
		if (branding != string.Empty && branding.Contains(GameData.branding))
		{
			base.gameObject.transform.localPosition = newPosition;
			base.gameObject.transform.localScale = newScale;
			base.enabled = false;
		}
	}
}
