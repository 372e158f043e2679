/*
 * Holds one shake's duration, strength and fall-off time, read from the shared "CameraShake" data
 * under aSetting; CameraScript counts duration down in place.
 */
using UnityEngine;

public class CameraShake{

	public float duration;
	public float fallOff;
	public float intensity;
	public readonly float fallOffInv;
	// Use this for initialization

	public CameraShake (string aSetting) {
		duration = Data.Shared["CameraShake"].d[aSetting].d["Duration"].f;
		intensity = Data.Shared["CameraShake"].d[aSetting].d["Intensity"].f;
		fallOff = Data.Shared["CameraShake"].d[aSetting].d["FallOff"].f;
		fallOffInv = 1.0f/fallOff;
	}
}
