using UnityEngine;
using System.Collections;

/// <summary>
/// The main camera's script (tag "MainCamera"): the HUD that the level scripts read and set, and the
/// level's success and failed dialogs.
/// </summary>
public class GameDialogs : MonoBehaviour {
	public GameObject gas;
	public GameObject brake;
	public GameObject handbrake;
	public GameObject left;
	public GameObject right;
	public GameObject btn_Paused;
	public GameObject btnView;
	public GameObject joyStick1;
	public GameObject joyStick2;
	public GameObject successDialog;
	public GameObject failedDialog;
	public GameObject rank3;

	public void Dia_Success(){
		successDialog.SetActive (true);
	}
	public void Dia_Failed(){
		failedDialog.SetActive (true);
	}
	// Sent by maincharacter when the pizza is delivered: the success dialog shows three stars.
	void targetrank3(){
		rank3.SetActive (true);
	}
	// Sent by heicalcollision with the bus's crash point when the level fails.
	void hit(Transform crash){
		transform.LookAt (crash);
	}
}
