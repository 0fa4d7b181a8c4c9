/*
 * Types a per-scene mission briefing onto a TextMesh one character at a time, with a sound per
 * tick, then hides it after a delay. Start picks the text from the loaded scene index and calls
 * StartMissionMessage. That starts a coroutine chain: each link waits, plays the clip, calls
 * missionOne or missionTwo to append one letter, and starts the next link. The chain ends when the
 * append method finds letterIndex past the string's end. At that point the append method sets
 * isMissionTyping and schedules DeActiveUIlable. letterIndex is a single cursor shared by both
 * typing paths.
 */
using UnityEngine;
using System.Collections;

public class Missions : MonoBehaviour {
	public bool isMissionTyping = false;
	public AudioClip clip;
	string mission1=string.Empty;
	string mission2 = "Criminal is Breaking Out his Gang Members";
	int letterIndex;
	public TextMesh missionTextMesh;
	public AudioSource audioSource;
	/// <summary>
	/// Scene indices 2 to 16 each get a briefing typed at 0.1 seconds per letter. Any other index
	/// leaves the text mesh untouched unless StartMissionMessage is called from outside.
	/// </summary>
	void Start () {
		if(Application.loadedLevel == 2)
		{
			mission1 = "Operate the Crane and construct Bridge \nby installing its pillars in place.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 3)
		{
			mission1 = "Operate the excavator and fill the \ndumper with mud. Drive the dumper \nto construction site.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 4)
		{
			mission1 = "Unload the mud on the construction site.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 5)
		{
			mission1 = "Smoothen the mud operating the \nRoller vehicle.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 6)
		{
			mission1 = "Spring water on the construction \nsite and wet the mud.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 7)
		{
			mission1 = "Apply a layer of concrete asphalt \nover the mud for strong base of \nconstruction site.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 8)
		{
			mission1 = "Operate the crane and set up pillars \nfor the ground floor.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 9)
		{
			mission1 = "Operate the crane and set up Pillars \nfor first floor.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 10)
		{
			mission1 = "Bring up walls and door of the castle \nand set them up operating the crane.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 11)
		{
			mission1 = "Construct the balcony for archers and \nguards on the pillars of fort. Operate \nthe crane.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 12)
		{
			mission1 = "Make the walking path over the walls of \ncastle. Set it up using the big crane.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 13)
		{
			mission1 = "Go to warehouse using dumper truck, \nselect a tile pair and apply tile on \nthe castle.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 14)
		{
			mission1 = "Create the front of home; build a \nskeleton for stairs fence and roof.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 15)
		{
			mission1 = "Build stairs and shade for home to \ncomplete home front.";
			StartMissionMessage (0.1f,mission1);
		}
		else if(Application.loadedLevel == 16)
		{
			mission1 = "Go to tile shop and select a Tile for \nyour home. And go back to the house \nand apply the tile. Use the dumper \nto drive.";
			StartMissionMessage (0.1f,mission1);
		}
	}
	
	void Update () {
	
	}
	/// <summary>
	/// Stops any running chain first, so two chains never append letters to the same mesh at once.
	/// Clears the done flag so the new chain's first link does not exit immediately. For example,
	/// 40 letters at 0.1 s take about 4 seconds, plus one final tick that only marks completion.
	/// </summary>
	public void StartMissionMessage( float showtime,string str){
		StopAllCoroutines ();
		missionTextMesh.gameObject.SetActive (true);
		isMissionTyping = false;
		StartCoroutine (MissionCoroutine(showtime,str));
	}
	/// <summary>
	/// Types mission2 at a fixed 0.1-second pace; unlike the other overload, it does not stop
	/// coroutines that are already running.
	/// </summary>
	public void StartMissionMessage(){
		missionTextMesh.gameObject.SetActive (true);
		isMissionTyping = false;
		StartCoroutine (MissionCoroutine2(mission2));
	}
	/// <summary>
	/// Repeats by starting a fresh coroutine per letter rather than looping. Once isMissionTyping
	/// is true, the next link exits without waiting. The clip still plays on the last link, the one
	/// where missionOne only marks completion.
	/// </summary>
	IEnumerator MissionCoroutine(float t,string str){
		if (!isMissionTyping) {
			yield return new WaitForSeconds (t);
			audioSource.GetComponent<AudioSource>().PlayOneShot(clip);
			missionOne (str);
			StartCoroutine(MissionCoroutine(t,str));
		}
	}
	IEnumerator MissionCoroutine2(string str){
		if (!isMissionTyping) {
			yield return new WaitForSeconds (0.1f);
			audioSource.GetComponent<AudioSource>().PlayOneShot(clip);
			missionTwo (str);
			StartCoroutine(MissionCoroutine2(str));
		}
	}
	/// <summary>
	/// letterIndex is a cursor shared across calls. Each call adds one letter until letterIndex
	/// reaches the string length.
	/// </summary>
	public void missionOne(string st){
		if (letterIndex < st.Length) {
			missionTextMesh.text = missionTextMesh.text + st [letterIndex];
			letterIndex++;
		} else {
			isMissionTyping = true;
			Invoke("DeActiveUIlable",2f);
		}
	}
	/// <summary>
	/// Checks the length of st but reads letters from mission2. On completion it hides the text
	/// after 5 seconds instead of 2.
	/// </summary>
	public void missionTwo(string st){
		if (letterIndex < st.Length) {
			missionTextMesh.text = missionTextMesh.text + mission2 [letterIndex];
			letterIndex++;
		} else {
			isMissionTyping = true;
			Invoke("DeActiveUIlable",5f);
		}
	}
	/// <summary>
	/// Reached only through Invoke by its string name, so renaming it silently stops the text from
	/// hiding.
	/// </summary>
	void DeActiveUIlable(){
		missionTextMesh.gameObject.SetActive (false);
	}
}
