using UnityEngine;
using System.Collections;

public class TimeController : MonoBehaviour {
	/// <summary>
	/// The level's progress, shared by the level scripts.
	/// </summary>
	public static int Percentage;
}
