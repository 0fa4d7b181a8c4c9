/*
 * Runs a crane stage that picks up and places pillars. A trigger on this object picks up anything
 * tagged "pillar" by parenting it under this transform. A later des1Cube or des2Cube trigger then
 * delivers the pillar. The des2Cube path places pillars one at a time through PlacePillars, which
 * advances pillarCounter from 0 to 4 and retargets the TargetPod on the crane's child at index 12.
 * The des1Cube path hands off to AnimateAndPlacePillars, which tweens every dummy pillar onto its
 * final pose. Both paths end in GameDialogs.Dia_Success on mainCam. dropWait switches the UI
 * between driving buttons and the two sliders.
 */
using UnityEngine;
using System.Collections;

public class fixBlocks : MonoBehaviour {
	public GameObject emptyObj;
    public GameObject mainCam;
    public GameObject craneWait;
    public GameObject crain;
    public GameObject slider1;
    public GameObject slider2;
    public GameObject gas;
    public GameObject brake;
    public GameObject left;
    public GameObject right;
    public GameObject handBrake;
    public GameObject craneCam;
    public GameObject arrow;
    public GameObject btnFix;
    public Sprite fixImage;
    public Sprite unFixImage;
    /// <summary>
    /// finalPillars and dummyPillars are read with the same index. PlacePillars touches indexes 0
    /// to 3 of both, and AnimateAndPlacePillars loops over finalPillars.Length, so dummyPillars
    /// must be at least as long.
    /// </summary>
    public GameObject[] finalPillars;
    public GameObject[] dummyPillars;
    /// <summary>
    /// Counts pillars placed by PlacePillars. On level index 2 it also picks which dummy pillar the
    /// TargetPod aims at on pickup.
    /// </summary>
    private int pillarCounter;

    /// <summary>
    /// True while the driving buttons are shown with fixImage; each dropWait call flips it.
    /// </summary>
    private bool waitHandler=true;
	void Start () {
        waitHandler = true;
        pillarCounter = 0;
        if (arrow)
        {
            // Bobs the arrow between its local y and 9.3 every 0.3 s, looping until OnTriggerEnter
            // deactivates the arrow.
            iTween.MoveTo(arrow, iTween.Hash("time", 0.3f, "y", 9.3f, "islocal", true, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        }
	}
	 
	void Update () {
	
	}
    void OnTriggerEnter(Collider other)
    {
       
        if (other.tag == "pillar")
        {
            arrow.SetActive(false);
            // Levels other than index 2 set Percentage straight to 50, while level 2 instead aims
            // the pod at dummyPillars[pillarCounter] itself.
            if (Application.loadedLevel != 2)
            {
                TimeController.Percentage = 50;
            }
            if (Application.loadedLevel == 2)
            {
                crain.transform.GetChild(12).GetComponent<TargetPod>().destination = dummyPillars[pillarCounter];
            }
            crain.transform.GetChild(12).gameObject.SetActive(true);
            // Disabling the pillar's collider stops it from triggering again. Parenting it here is
            // what makes the childCount > 0 checks below pass.
            other.GetComponent<BoxCollider>().enabled = false;
            other.transform.parent = transform;
        }
        if (other.tag == "des1Cube")
        {
            
            // Reaching des1Cube with nothing carried does nothing, and the cube stays active.
            if(transform.childCount>0){
                TimeController.Percentage = 75;
                crain.transform.GetChild(12).gameObject.SetActive(false);
                other.gameObject.SetActive(false);
                toggleUI();
                // Freezes the crane and swaps from the crane camera to the main camera, so the
                // pillar animation is watched without input.
                crain.GetComponent<Rigidbody>().isKinematic=true;
                mainCam.GetComponent<Camera>().enabled = true;
                craneCam.SetActive(false);
                // Hides the carried pillar and shows the parent of the dummy pillars so
                // AnimateAndPlacePillars has visible objects to move.
                transform.GetChild(0).gameObject.SetActive(false);
                dummyPillars[0].transform.parent.gameObject.SetActive(true);
                StartCoroutine(AnimateAndPlacePillars());
            }
        }
        if (other.tag == "des2Cube")
        {
            
            if(transform.childCount>0){
                // Hiding the cube keeps this delivery from firing again while the coroutine runs.
                other.gameObject.SetActive(false);
                StartCoroutine(PlacePillars());
            }
            
        }
    }
    IEnumerator levelComplete() { 
        yield return new WaitForSeconds(0.5f);
        mainCam.GetComponent<GameDialogs>().Dia_Success();

    }
    /// <summary>
    /// The first call freezes the crane and lowers craneWait's local y from 1.62 to 1.4. It also
    /// hides the five drive images and shows the sliders. The second call undoes each of these
    /// steps. The GameDialogs references are swapped too, so anything reading them, such as
    /// toggleUI, acts on emptyObj while in slider mode.
    /// </summary>
    public void dropWait()
    {
        if (waitHandler)
        {
            waitHandler = false;
            btnFix.GetComponent<UnityEngine.UI.Image>().sprite = unFixImage;
            craneWait.transform.localPosition = new Vector3(0, 1.4f, 6.6f);
            crain.GetComponent<Rigidbody>().isKinematic = true;
            gas.GetComponent<UnityEngine.UI.Image>().enabled = false;
            brake.GetComponent<UnityEngine.UI.Image>().enabled = false;
            left.GetComponent<UnityEngine.UI.Image>().enabled = false;
            right.GetComponent<UnityEngine.UI.Image>().enabled = false;
            handBrake.GetComponent<UnityEngine.UI.Image>().enabled = false;
            slider1.SetActive(true);
            slider2.SetActive(true);
            mainCam.GetComponent<GameDialogs>().gas = emptyObj;
            mainCam.GetComponent<GameDialogs>().brake = emptyObj;
            mainCam.GetComponent<GameDialogs>().handbrake = emptyObj;
            mainCam.GetComponent<GameDialogs>().left = emptyObj;
            mainCam.GetComponent<GameDialogs>().right = emptyObj;
        }
        else if (!waitHandler)
        {
            waitHandler = true;
            btnFix.GetComponent<UnityEngine.UI.Image>().sprite = fixImage;
            craneWait.transform.localPosition = new Vector3(0, 1.62f, 6.6f);
            crain.GetComponent<Rigidbody>().isKinematic = false;
            gas.GetComponent<UnityEngine.UI.Image>().enabled = true;
            brake.GetComponent<UnityEngine.UI.Image>().enabled = true;
            left.GetComponent<UnityEngine.UI.Image>().enabled = true;
            right.GetComponent<UnityEngine.UI.Image>().enabled = true;
            handBrake.GetComponent<UnityEngine.UI.Image>().enabled = true;
            slider1.SetActive(false);
            slider2.SetActive(false);
            mainCam.GetComponent<GameDialogs>().gas = gas;
            mainCam.GetComponent<GameDialogs>().brake = brake;
            mainCam.GetComponent<GameDialogs>().handbrake = handBrake;
            mainCam.GetComponent<GameDialogs>().left = left;
            mainCam.GetComponent<GameDialogs>().right = right;
        }
        
    }
    /// <summary>
    /// Each call places one pillar. For example, with the counter at 0 it shows finalPillars[0] and
    /// dummyPillars[1], then destroys the carried child and adds 25. It then moves the counter to 1
    /// and aims the pod at dummyPillars[1]'s first child. At counter 3 it shows the last pillar,
    /// disables and hides the pod, and reaches 4. After 2 s it shows the success dialog; later
    /// calls match no branch.
    /// </summary>
    public IEnumerator PlacePillars()
    {
        yield return new WaitForSeconds(0f);
        if (pillarCounter == 0)
        {
            finalPillars[pillarCounter].SetActive(true);
            dummyPillars[pillarCounter+1].SetActive(true);
            // Child 0 is the pillar picked up in OnTriggerEnter.
            Destroy(transform.GetChild(0).gameObject);
            TimeController.Percentage += 25;
            pillarCounter += 1;
            crain.transform.GetChild(12).GetComponent<TargetPod>().destination = dummyPillars[pillarCounter].transform.GetChild(0).gameObject;
            arrow.SetActive(true);
        }
        else if (pillarCounter == 1)
        {
            finalPillars[pillarCounter].SetActive(true);
            dummyPillars[pillarCounter + 1].SetActive(true);
            Destroy(transform.GetChild(0).gameObject);
            TimeController.Percentage += 25;
            pillarCounter += 1;
            crain.transform.GetChild(12).GetComponent<TargetPod>().destination = dummyPillars[pillarCounter].transform.GetChild(0).gameObject;
            arrow.SetActive(true);
        }
        else if (pillarCounter == 2)
        {
            finalPillars[pillarCounter].SetActive(true);
            dummyPillars[pillarCounter + 1].SetActive(true);
            Destroy(transform.GetChild(0).gameObject);
            TimeController.Percentage += 25;
            pillarCounter += 1;
            crain.transform.GetChild(12).GetComponent<TargetPod>().destination = dummyPillars[pillarCounter].transform.GetChild(0).gameObject;
            arrow.SetActive(true);
        }
        else if(pillarCounter==3)
        {
            finalPillars[pillarCounter].SetActive(true);
            Destroy(transform.GetChild(0).gameObject);
            crain.transform.GetChild(12).GetComponent<TargetPod>().enabled = false;
            crain.transform.GetChild(12).gameObject.SetActive(false);
            TimeController.Percentage += 25;
            pillarCounter++;
            if (pillarCounter >= 4)
            {
                yield return new WaitForSeconds(2);
                mainCam.GetComponent<GameDialogs>().Dia_Success();

            }
        }
    }
    public  IEnumerator AnimateAndPlacePillars()
    {
        yield return new WaitForSeconds(1);
        // Each pillar moves for 0.5 s, then rotates for 0.3 s using the final pillar's world
        // angles. A 0.1 s later it starts a 2 s scale without waiting, so the next pillar starts
        // moving while this one still scales.
        for (int i = 0; i < finalPillars.Length; i++)
        {
            iTween.MoveTo(dummyPillars[i], iTween.Hash("time", 0.5f, "position", finalPillars[i].transform.localPosition, "islocal", true, "easeType", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.5f);
            iTween.RotateTo(dummyPillars[i], iTween.Hash("time", 0.3f, "x", finalPillars[i].transform.eulerAngles.x, "y", finalPillars[i].transform.eulerAngles.y, "z", finalPillars[i].transform.eulerAngles.z, "islocal", true, "easeType", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.1f);
            iTween.ScaleTo(dummyPillars[i], iTween.Hash("time", 2, "x", finalPillars[i].transform.localScale.x, "y", finalPillars[i].transform.localScale.y, "z", finalPillars[i].transform.localScale.z, "islocal", true));
            // With four pillars the dialog appears at about 1 + 4 × 0.6 + 2 = 5.4 s, after the
            // last 2 s scale has had time to finish.
            if (i >= finalPillars.Length-1)
            {
                TimeController.Percentage =100;
                yield return new WaitForSeconds(2f);
                mainCam.GetComponent<GameDialogs>().Dia_Success();
            }
        }
    }
    /// <summary>
    /// Reads the drive buttons through GameDialogs' fields, so after dropWait's slider mode these
    /// calls reach emptyObj rather than the real buttons.
    /// </summary>
    public void toggleUI()
    {
        mainCam.GetComponent<GameDialogs>().btn_Paused.SetActive(false);
        mainCam.GetComponent<GameDialogs>().btnView.SetActive(false);
        mainCam.GetComponent<GameDialogs>().joyStick1.SetActive(false);
        mainCam.GetComponent<GameDialogs>().joyStick2.SetActive(false);
        mainCam.GetComponent<GameDialogs>().gas.GetComponent<UnityEngine.UI.Image>().enabled = false;
        mainCam.GetComponent<GameDialogs>().brake.GetComponent<UnityEngine.UI.Image>().enabled = false;
        mainCam.GetComponent<GameDialogs>().left.GetComponent<UnityEngine.UI.Image>().enabled = false;
        mainCam.GetComponent<GameDialogs>().right.GetComponent<UnityEngine.UI.Image>().enabled = false;
        mainCam.GetComponent<GameDialogs>().handbrake.GetComponent<UnityEngine.UI.Image>().enabled = false;
    }

}
