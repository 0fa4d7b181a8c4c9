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

	public void Dia_Success(){
		successDialog.SetActive (true);
	}
	public void Dia_Failed(){
		failedDialog.SetActive (true);
	}
}
