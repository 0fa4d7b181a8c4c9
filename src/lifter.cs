/*
 * Picks up a "pizza3" object found by a forward ray and places its twenty pieces, one at a time,
 * into one of two bundles, raising TimeController.Percentage as it goes. The static isPicked flag
 * blocks a second pickup until the first placement clears it. The first placement fills
 * slapsBundle1 and frees waitLifter. The second placement needs a new pickup, fills slapsBundle2
 * and then opens the success dialog.
 */
using UnityEngine;
using System.Collections;

public class lifter : MonoBehaviour {
	public static bool isPicked=false;
	private RaycastHit hit;
	private RaycastHit lefthit;
	private RaycastHit ritehit;
	private RaycastHit backhit;
	private Ray ray;
	public Vector3 frontoffSets;
	public Vector3 leftoffSets;
	public Vector3 riteoffSets;
	public Vector3 backoffSets;
	public GameObject obj;
	public GameObject slap;
	public GameObject waitLifter;
	public GameObject[] slapsBundle1;
	public GameObject[] slapsBundle2;
	private bool isFirstTime=true;
	private bool isSecondTime=true;

	// Use this for initialization
	void Start () {
		TimeController.Percentage=0;
		isPicked=false;
		isFirstTime=true;
		isSecondTime=true;
	}
	
	// Update is called once per frame
	void Update () {

		// The ray is 8 units long and starts at the object's position shifted by frontoffSets.
		Vector3 fwd = transform.TransformDirection(Vector3.forward*8f);
		Debug.DrawRay(transform.position + frontoffSets , fwd, Color.red);
		if (Physics.Raycast(transform.position + frontoffSets , fwd, out hit,8f)){

		 
			if (hit.collider.tag =="pizza3" && !isPicked)
			{ 
				// Child 20 is hidden here, and children 0 to 19 are moved later, so a hit object
				// needs at least 21 children.
				hit.collider.transform.GetChild(20).gameObject.SetActive (false);
				print ("it is working....");
				isPicked = true;
				slap = hit.collider.gameObject;
				// The object is parented to obj and made kinematic with no gravity, so it moves
				// with the lifter instead of under physics.
				hit.collider.transform.parent = obj.transform;
				hit.collider.GetComponent<Rigidbody> ().useGravity = false;
				hit.collider.GetComponent<Rigidbody> ().isKinematic = true;
			}
		}

	}
	IEnumerator placeSalps(){
		if (isFirstTime) {
			// Each placement adds 10 plus 2 per piece: 10 + 20 × 2 = 50, so two placements reach
			// 100.
			TimeController.Percentage+=10;
			isPicked = false;

			// The loop runs for i = 0 to 19, so slap needs 20 moved children and each bundle needs
			// at least 20 entries.
			for (int i = 0; i <= 19; i++) {
				iTween.MoveTo (slap.transform.GetChild (i).gameObject, iTween.Hash ("time", 0.3f, "x", -4.39f, "y", -14.28006f, "z", 4.16f, "islocal", true, "easeType", iTween.EaseType.linear, "oncomplete", "placeSalps", "oncompletetarget", gameObject));
				// Each piece waits 0.25 s while its tween runs, is hidden, then waits 0.1 s before
				// its bundle copy appears, which is about 7 s for all twenty.
				yield return new WaitForSeconds (0.25f);
				slap.transform.GetChild (i).gameObject.SetActive (false);
				yield return new WaitForSeconds (0.1f);
				slapsBundle1 [i].SetActive (true);
				TimeController.Percentage+=2;
			}

			waitLifter.GetComponent<Rigidbody> ().isKinematic = false;

			isFirstTime = false;
		} else if (!isFirstTime && isPicked && isSecondTime) {
			// isSecondTime is cleared before the loop, so a repeat call during the loop skips this
			// branch.
			isSecondTime=false;
			TimeController.Percentage+=10;
			for (int i = 0; i <= 19; i++) {
				iTween.MoveTo (slap.transform.GetChild (i).gameObject, iTween.Hash ("time", 0.3f, "x", -4.39f, "y", -14.28006f, "z", 4.16f, "islocal", true, "easeType", iTween.EaseType.linear, "oncomplete", "placeSalps", "oncompletetarget", gameObject));
				yield return new WaitForSeconds (0.25f);
				slap.transform.GetChild (i).gameObject.SetActive (false);
				yield return new WaitForSeconds (0.1f);
				slapsBundle2 [i].SetActive (true);
				TimeController.Percentage+=2;
			}
	
			StartCoroutine ("levelComplete");
		}
	}
	IEnumerator levelComplete(){
		yield return new WaitForSeconds (1f);
		GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ().Dia_Success ();
	}
}
