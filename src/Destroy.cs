/*
 * Removes its own GameObject ten seconds after Start, or with no delay when DestroyMe is called
 * first.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DestroyMeDelayed();
	}
	
	public void DestroyMe () {
		Destroy(this.gameObject);
	}

	public void DestroyMeDelayed() {
		Destroy (this.gameObject, 10);
	}
}
