/*
 * Loads the scene "level" + LevelSelection1.levelNum in the background and shows its progress as
 * the fill amount of this object's Image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class loadingbar : MonoBehaviour {
	RectTransform rectComponent;
	Image imageComp;
	AsyncOperation asyncOperation;
	// Use this for initialization
	IEnumerator Start () {
		asyncOperation= Application.LoadLevelAsync("level"+LevelSelection1.levelNum);
		rectComponent=gameObject.GetComponent<RectTransform>();
		imageComp=rectComponent.GetComponent<Image>();
		imageComp.fillAmount=0;
		yield return asyncOperation;
	}
	
	// Update is called once per frame
	void Update () {
		// Once the fill reaches exactly 1 it is set back to 0, and the next frame copies progress
		// again.
		if(imageComp.fillAmount !=1)
		imageComp.fillAmount= asyncOperation.progress;
		else
			imageComp.fillAmount=0;
	}
	

	}
