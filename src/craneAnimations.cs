/*
 * Moves a crane model from two UI sliders and fails the level when it touches water. ropeAni
 * scales the rope and hook from the first slider, armAni places the arm from the second, and
 * Update only logs the arm's scaled values. A "water"-tagged trigger starts a coroutine that waits
 * 0.3 s, freezes this Rigidbody and shows the fail dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class craneAnimations : MonoBehaviour {
 public    Slider slider;
  public   Slider slider2;
    public GameObject rope;
    public GameObject huk;
    public GameObject arm;
  // Use this for initialization
  void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        print("slider2z......" + slider2.value * -6.75f);
        print("slider2y......" + slider2.value * 2.05f);
    }
    public void ropeAni()
    {
        print("rope......" + slider.value);
        rope.transform.localScale = new Vector3(rope.transform.localScale.x, slider.value, rope.transform.localScale.z);
        // The hook's y is 2 minus the rope's y scale: slider 1 gives 1, slider 3 gives -1.
        huk.transform.localPosition = new Vector3(huk.transform.localPosition.x, -(slider.value - 2), huk.transform.localPosition.z);
    }
    public void armAni()
    {
        print("slider2......"+slider2.value);
        // Example: slider2 at 0.5 gives y = 0.68 * 1.6 = 1.088 and z = -3.375.
        arm.transform.localPosition = new Vector3(arm.transform.localPosition.x, (slider2.value + 0.18f)*1.6f, slider2.value * -6.75f);
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<Collider>().tag == "water")
        {
            StartCoroutine("levelFail");
        }
    }

    IEnumerator levelFail()
    {
        yield return new WaitForSeconds(0.3f);
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        GameObject.FindWithTag("MainCamera").GetComponent<GameDialogs>().Dia_Failed();
    }
    
}
