using UnityEngine;
using System.Collections;

/// <summary>
/// The bus's radar; heicalcollision turns it off when the level fails.
/// </summary>
public class RadarSystem : MonoBehaviour {
}
