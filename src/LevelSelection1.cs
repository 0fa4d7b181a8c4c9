using UnityEngine;
using System.Collections;

public class LevelSelection1 : MonoBehaviour {
	/// <summary>
	/// Static, so the loading scene's loadingbar reads the level chosen here.
	/// </summary>
	public static int levelNum;

	// Called by a level button.
	public void selectLevel(int level){
		levelNum = level;
		Application.LoadLevel ("loading");
	}
}
