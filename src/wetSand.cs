/*
 * Tracks watering progress through the shared TimeController.Percentage. Each particle hit on a
 * "rod"-tagged object adds 2 and swaps that object's visuals. Start resets the percentage and
 * caches the "t2"-tagged patches. Update runs levelComplete once the total reaches 100. Starting
 * from zero, 50 counted hits reach completion.
 */
using UnityEngine;
using System.Collections;

public class wetSand : MonoBehaviour
{
	public GameObject patch1;
	public GameObject concrete;
	public GameObject mainCam;
	public GameObject carCam;
	GameObject selectedPatch;
	GameObject[] patch;
	bool isDone = false;
	void Start(){
		TimeController.Percentage = 0;
		patch =  GameObject.FindGameObjectsWithTag ("t2");
	}

	void Update(){
		// isDone makes completion run only once, even though Percentage stays at 100. The
		// assignment clamps any overshoot back to exactly 100.
		if (TimeController.Percentage >= 100 && !isDone) {
			isDone = true;
			TimeController.Percentage = 100;
			StartCoroutine ("levelComplete");
		}
	}
	void OnParticleCollision (GameObject other){
		if (other.tag == "rod") {
			selectedPatch = other;
			TimeController.Percentage += 2;
			// Hides the child renderer and disables the hit object's collider. The object's own
			// renderer is enabled here and again 0.5 s later by sandWeter.
			other.transform.GetChild(0).GetComponent<MeshRenderer> ().enabled = false;
			other.transform.GetComponent<MeshCollider> ().enabled = false;
			other.transform.GetComponent<MeshRenderer> ().enabled = true;
			if(Application.loadedLevel ==8)
			{
				// In scene 8, each hit also shrinks the concrete's y scale by 0.0005.
				concrete.transform.localScale = new Vector3(concrete.transform.localScale.x,concrete.transform.localScale.y-0.0005f,concrete.transform.localScale.z);
			}
			// selectedPatch is one field, so when hits come within 0.5 s of each other, each
			// pending coroutine acts on the most recent object.
			StartCoroutine ("sandWeter");
			print ("its working....");
		}
	}
	/// <summary>
	/// Hides the controls, freezes the parent rigidbody and switches to the main camera. It then
	/// starts 5-second scale tweens on the cached patches and shows the success dialog 2 seconds
	/// later, before those tweens finish.
	/// </summary>
	IEnumerator levelComplete(){
		toggleUI ();
		gameObject.GetComponentInParent<Rigidbody> ().isKinematic = true;
		mainCam.GetComponent<Camera> ().enabled = true;
		carCam.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		for(int i=0;i<patch.Length;i++)
		{
			iTween.ScaleTo (patch[i], iTween.Hash("time",5f, "x",1f, "y",1f, "z",1.055144f , "islocal",true));
		}
		yield return new WaitForSeconds (2f);
		GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ().Dia_Success ();
	}
	IEnumerator sandWeter(){
		yield return new WaitForSeconds (0.5f);
		selectedPatch.GetComponent<MeshRenderer> ().enabled = true;
	}
	/// <summary>
	/// Only hides the controls; nothing here shows them again.
	/// </summary>
	public void toggleUI (){
		mainCam.GetComponent<GameDialogs> ().btn_Paused.SetActive (false);
		mainCam.GetComponent<GameDialogs> ().btnView.SetActive (false);
		mainCam.GetComponent<GameDialogs> ().joyStick1.SetActive (false);
		mainCam.GetComponent<GameDialogs> ().joyStick2.SetActive (false);
		mainCam.GetComponent<GameDialogs> ().gas.GetComponent<UnityEngine.UI.Image>().enabled =false;
		mainCam.GetComponent<GameDialogs> ().brake.GetComponent<UnityEngine.UI.Image>().enabled =false;
		mainCam.GetComponent<GameDialogs> ().left.GetComponent<UnityEngine.UI.Image>().enabled =false;
		mainCam.GetComponent<GameDialogs> ().right.GetComponent<UnityEngine.UI.Image>().enabled =false;
		mainCam.GetComponent<GameDialogs> ().handbrake.GetComponent<UnityEngine.UI.Image>().enabled =false;
	}
}
