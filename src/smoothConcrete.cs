using UnityEngine;
using System.Collections;

public class smoothConcrete : MonoBehaviour {
	private RaycastHit hit;
	private RaycastHit lefthit;
	private RaycastHit ritehit;
	private RaycastHit backhit;
	private Ray ray;
	public Vector3 frontoffSets;
	public Vector3 leftoffSets;
	public Vector3 riteoffSets;
	public Vector3 backoffSets;
	public Material newMaterial;
	private GameObject selectedPatch;
	private bool isDone;
	void Start () {
		TimeController.Percentage=0;
	}
	
	// Update is called once per frame
	void Update () {
		// Progress rises in steps of 2, so 98 is reached after 49 patches. Progress is held at 100,
		// and isDone makes completion start only once.
		if (TimeController.Percentage>=98) {
			TimeController.Percentage=100;
			if (!isDone) {
				isDone=true;
				StartCoroutine ("levelComplete");
			}
		}
		Vector3 fwd = transform.TransformDirection(Vector3.forward*8f);
		Debug.DrawRay(transform.position + frontoffSets , fwd, Color.red);
		if (Physics.Raycast(transform.position + frontoffSets , fwd, out hit,8f)){
			
			if (hit.collider.tag =="rod")
			 { 
				print ("it is working....");
				selectedPatch=hit.collider.gameObject;
				// Disabling the collider stops the ray from counting the same patch again next
				// frame.
				hit.collider.gameObject.GetComponent<BoxCollider>().enabled=false;
				StartCoroutine(changeMaterial(selectedPatch));
				hit.collider.transform.GetChild(0).gameObject.SetActive(false);
				TimeController.Percentage+=2;
			}
		}
	}
	IEnumerator changeMaterial(GameObject patch){
		yield return new WaitForSeconds (0.5f);
		// The paint shows 0.5 s after the hit, on the patch that was hit.
		patch.GetComponent<MeshRenderer>().material=newMaterial;
	}
	IEnumerator levelComplete(){
		yield return new WaitForSeconds (1f);
		// Freezes the vehicle before the dialog appears.
		gameObject.GetComponent<Rigidbody>().isKinematic=true;
		GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ().Dia_Success ();
	}
}
