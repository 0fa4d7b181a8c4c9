using UnityEngine;
using System.Collections;

/// <summary>
/// Drives a traffic car, civilian or passenger forward while enabled, so disabling it pauses them.
/// </summary>
public class CharterScript : MonoBehaviour {
	// A traffic car's 1-based place in heicalcollision.traficCars.
	public int tag;
	public float speed;

	void Update () {
		transform.localPosition += transform.TransformDirection (Vector3.forward) * speed * Time.deltaTime;
	}
}
