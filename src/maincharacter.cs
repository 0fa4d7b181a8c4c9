/*
 * Switches the player from walking to driving when its trigger meets the collider named
 * "Cubecollidecar". It ends the level when the trigger meets "Parkingpizadelivery2". The static
 * count is reset to 0 in Start and set to 1 on entering the car.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class maincharacter : MonoBehaviour {
	public GameObject arrowmen;
	public GameObject pizzalady;
	public GameObject menupizaaheading;
	public static int count = 0;
	public GameObject canvas;
	public GameObject carcamera;
	public GameObject joystick;
	public GameObject arrowcar;
	public GameObject character;
	public GameObject charactersit;
	public GameObject gas;
	public GameObject brake;
	public GameObject handbrake;
	public GameObject kkmh;
	public GameObject rpm;
	public GameObject right;
	public GameObject left;
	public GameObject carcontrol;
	// Use this for initialization
	void Start () {
		count = 0;

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter (Collider col){
		if (col.GetComponent<Collider> ().name == "Cubecollidecar") {
			count = 1;
			// The car's box collider is turned off so this switch does not run again.
			col.GetComponent<Collider> ().transform.GetComponent<BoxCollider> ().enabled = false;
			canvas.SetActive (true);
		
			carcamera.SetActive (true);
			joystick.SetActive (false);
			charactersit.SetActive (true);
			arrowcar.SetActive (true); 
			// The driving buttons are shown by enabling their Image components, not by activating
			// their objects.
			gas.GetComponent<Image>().enabled = true;
			brake.GetComponent<Image>().enabled = true;
			handbrake.GetComponent<Image>().enabled = true;
			right.GetComponent<Image>().enabled = true;
			left.GetComponent<Image>().enabled = true;
			kkmh.SetActive (true);
			rpm.SetActive (true);
			carcontrol.SetActive (true);
			character.SetActive (false);

		}


		if (col.GetComponent<Collider> ().name == "Parkingpizadelivery2") {
			joystick.SetActive (false);
			arrowmen.SetActive (false);
	
			transform.GetComponent<Animation> ().CrossFade ("idle");
			// SendMessageUpwards calls targetrank3 on the main camera's object and its parents.
			GameObject.FindWithTag ("MainCamera").SendMessageUpwards ("targetrank3");
		
			pizzalady.SetActive (true);
			StartCoroutine ("lvlcomplete2");
	
		}
	}



	/// <summary>
	/// Hides the heading, waits 3 s and freezes time before showing the success dialog.
	/// </summary>
	IEnumerator lvlcomplete(){
		menupizaaheading.SetActive (false);
		yield return new WaitForSeconds (3f);

		Time.timeScale =0;
	
		GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ().Dia_Success ();
	}

	IEnumerator lvlcomplete2(){
		// WaitForSeconds uses scaled time, so the wait must finish before timeScale is set to 0,
		// or it would never end.
		yield return new WaitForSeconds (10.2f);
		Time.timeScale =0;
		GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ().Dia_Success ();
	}
}
