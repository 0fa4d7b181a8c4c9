using UnityEngine;
using System.Collections;

/// <summary>
/// The crane's guide to the next pillar: while enabled it keeps its object pointed at destination.
/// </summary>
public class TargetPod : MonoBehaviour {
	public GameObject destination;

	void Update () {
		if (destination)
			transform.LookAt (destination.transform);
	}
}
