/*
 * Clears sand with particles. Each hit on a "roadSand1" object shrinks its y scale by 0.1 until
 * the scale reaches 0.5, and then the object is swapped for its parent's mesh. Progress builds up
 * in percent, and its floor is copied to TimeController.Percentage every frame. At 99 the
 * completion runs once: it hides the driving controls, switches cameras, scales the t3 and t2
 * objects and shows the success dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class smoothSand : MonoBehaviour {
	private bool isDone;
	private GameObject[] mud;
	private GameObject[] patch;
	public GameObject mainCam;
	public GameObject carCam;
	private float percent=0f;
	void Start () {
		// The tagged objects are collected once at start, so objects tagged later are not
		// included.
		mud=GameObject.FindGameObjectsWithTag("t3");
		patch=GameObject.FindGameObjectsWithTag("t2");
		TimeController.Percentage=0;
		print("mudlenght"+mud.Length);
		print("mudlenght"+patch.Length);
	}
	void OnParticleCollision(GameObject other) {
		if (other.tag=="roadSand1") {
			if(other.transform.localScale.y >0.5f){
				other.transform.localScale += new Vector3 (0, -0.1f, 0);
			}

			// Only a hit that leaves y above 0.5 adds 0.096, so 99 needs about 1032 such hits
			// (1031 × 0.096 = 98.976).
			if(other.transform.localScale.y > 0.5f){
				percent+=0.096f;
			}

			if (other.transform.localScale.y <= 0.5f) {
				other.gameObject.SetActive (false);
				// When the sand is gone, the parent's child 1 is hidden and the parent's own
				// renderer is turned on.
				other.transform.parent.GetChild (1).gameObject.SetActive (false);
				other.transform.parent.GetComponent<MeshRenderer> ().enabled=true;
			}
		}
	}

	void Update(){
		// Recomputed from percent every frame. isDone makes completion start only once.
		TimeController.Percentage=(int)Mathf.Floor(percent);
		if(TimeController.Percentage >= 99 && !isDone){
			isDone=true;
			TimeController.Percentage=100;
			StartCoroutine("levelComplete");
		}
	}
	IEnumerator levelComplete(){
		toggleUI ();
		mainCam.GetComponent<Camera> ().enabled=true;
		carCam.SetActive(false);
		yield return new WaitForSeconds (0.5f);
		// The loop indexes patch with mud's count, so patch needs at least as many entries as mud.
		for(int i=0; i<mud.Length ; i++){
			iTween.ScaleTo(mud[i],iTween.Hash(
				"time",5.0f,"y", 0.33f, "islocal",true));
			iTween.ScaleTo(patch[i],iTween.Hash(
				"time",5.0f,"x", 1f,"y", 1f,"z", 1.055144f, "islocal",true));
		}
		yield return new WaitForSeconds (2.5f);
		// The Rigidbody on this object or a parent is made kinematic, which stops the car from
		// moving during the dialog.
		gameObject.GetComponentInParent<Rigidbody>().isKinematic=true;
		GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ().Dia_Success ();
	}

	/// <summary>
	/// Hides the pause and view buttons, both joysticks, and the driving button images held by
	/// GameDialogs.
	/// </summary>
	public void toggleUI (){
		mainCam.GetComponent<GameDialogs> ().btn_Paused.SetActive(false);
		mainCam.GetComponent<GameDialogs> ().btnView.SetActive(false);
		mainCam.GetComponent<GameDialogs> ().joyStick1.SetActive(false);
		mainCam.GetComponent<GameDialogs> ().joyStick2.SetActive(false);
		mainCam.GetComponent<GameDialogs>().gas.GetComponent<Image>().enabled = false ;
		mainCam.GetComponent<GameDialogs>().brake.GetComponent<Image>().enabled = false;
		mainCam.GetComponent<GameDialogs>().left.GetComponent<Image>().enabled = false;
		mainCam.GetComponent<GameDialogs>().right.GetComponent<Image>().enabled = false;
		mainCam.GetComponent<GameDialogs>().handbrake.GetComponent<Image>().enabled = false;
	}
}
