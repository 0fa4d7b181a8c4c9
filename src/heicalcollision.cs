/*
 * Handles a player vehicle's hits. Any contact other than ground or parking vibrates the device.
 * While the int field tag equals 1, each such hit hides one playerLife icon, and the last icon
 * starts levelFailed. Hitting a traffic car disables its CharterScript and copies that script's
 * tag. Hitting a civilian or passenger plays their death animation and fails the level.
 */
using UnityEngine;
using System.Collections;


public class heicalcollision : MonoBehaviour
{
    RaycastHit hit;
    public GameObject carcontrol;
    public GameObject cartitlecontrolbutton;
    public GameObject carcamera;
    public GameObject[] traficCars = new GameObject[0];
    public TextMesh levelFailText;
    public TextMesh curentbalval;
    public TextMesh totalbalval;
    public TextMesh lvlbonusval;
    private int life = 150;
    private Camera cam;
    /// <summary>
    /// Hides the inherited string tag. It holds the number taken from the last traffic car's
    /// CharterScript and is used 1-based as an index into traficCars.
    /// </summary>
    public int tag;
    public GameObject[] playerLife;
    /// <summary>
    /// Number of life icons left; playerLife[lifeCount - 1] is hidden next, so it must be between 1
    /// and playerLife.Length when a hit arrives.
    /// </summary>
    public int lifeCount;
    bool isCollided;

    public AudioClip completeSound;
    public AudioClip failSound;
    public AudioClip crash;


    void Start()
    {
        GameObject.FindWithTag("pause").SetActive(true);
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }
    void Update()
    {

    }
    void OnTriggerExit(Collider col)
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<Collider>().tag == "cars")
        {

        }
    }
    void OnCollisionEnter(Collision col)
    {
        Debug.Log("Bus Takra with Cone " + col.collider.name+"jjj"+col.collider.tag);
        // Example: with lifeCount 3 and tag 1, the first hit hides icon 2 and the second hides
        // icon 1. The third hides icon 0, disables the pause collider and sets isCollided. That
        // blocks further hits until OnCollisionExit clears it.
        if (col.collider.tag != "ground" && col.collider.tag != "parking" && !isCollided)
        {
            Handheld.Vibrate();
            if (tag == 1)
            {
                life--;
                playerLife[lifeCount - 1].SetActive(false);
                
                if (lifeCount > 1)
                {

                    lifeCount--;

                }
                else
                {
                    GameObject.FindWithTag("pause").GetComponent<BoxCollider>().enabled = false;
                    StartCoroutine("levelFailed");
                    isCollided = true;
                }
            }
        }
       

        // This runs after the life check above, so the first hit on a traffic car is judged by the
        // tag left from any earlier car hit.
        if (col.collider.tag == "cars")
        {
            col.transform.GetComponentInParent<CharterScript>().enabled=false;
            tag = col.collider.gameObject.GetComponentInParent<CharterScript>().tag;
            print("trafic car collided"+tag);
            
            StartCoroutine("addCharterScripttoTraficCar");

        }
        if (col.collider.tag == "civilian")
        {
            levelFailText.text = "You have killed a Civilian";
            col.collider.gameObject.GetComponent<Animation>().Play("death");
            col.collider.transform.GetComponent<CharterScript>().enabled = false;
            col.collider.transform.GetComponent<BoxCollider>().enabled = false;
            StartCoroutine("levelFailed");
        }
        if (col.collider.tag == "passanger")
        {
            levelFailText.text = "You have killed a Passanger";
            col.collider.gameObject.GetComponent<Animation>().Play("death");
            col.collider.transform.GetComponent<CharterScript>().enabled = false;
            col.collider.transform.GetComponent<BoxCollider>().enabled = false;
            StartCoroutine("levelFailed");
        }

    }
    IEnumerator levelFailed()
    {
        carcontrol.SetActive(false);

        cartitlecontrolbutton.SetActive(false);
        gameObject.GetComponent<RadarSystem>().enabled = false;
        yield return new WaitForSeconds(0.02f);
        GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = true;
        carcamera.SetActive(false);
        GetComponent<Rigidbody>().isKinematic = true;
        // Sends "hit" with the transform of child index 10 to the main camera object and its
        // parents.
        GameObject.FindWithTag("MainCamera").SendMessageUpwards("hit", gameObject.transform.GetChild(10));
        yield return new WaitForSeconds(4);
        GameObject.FindWithTag("MainCamera").GetComponent<GameDialogs>().Dia_Failed();
        // Freezing time after the dialog also halts any other timed coroutines and physics.
        Time.timeScale = 0;
        Debug.Log("Bhai g dobara start karo");

    }
    IEnumerator lvlcomplete()
    {
        yield return new WaitForSeconds(9);
        Time.timeScale = 0;
        GameObject.FindWithTag("MainCamera").GetComponent<GameDialogs>().Dia_Success();
    }

    void OnCollisionExit(Collision col)
    {
        // Leaving any collider other than ground clears the flag, so a later hit can count again.
        if (col.collider.tag != "ground")
        {
            isCollided = false;
        }

    }
    IEnumerator addCharterScripttoTraficCar()
    {
        // The car is taken before the 3 s wait, so another hit in the meantime doesn't change it.
        int car = tag;
        yield return new WaitForSeconds(3);
        traficCars[car - 1].GetComponent<CharterScript>().enabled = true;
        
    }
}
