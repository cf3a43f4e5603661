/*
 * Goal object the animal must reach with enough orbs. Each physics step it shows its arrow once
 * collectedOrb reaches requiredOrb. Entering its trigger with enough orbs ends the level as won,
 * and isGameUp makes that happen only once. Entering without enough orbs opens a message stating
 * how many are missing, and leaving the trigger or clicking the message closes it.
 */
using UnityEngine;

public class LoverController : MonoBehaviour {
	public GameObject msgMenu;

	public UILabel msgLabel;
	
	public GameObject arrow;

	public GameObject gameUpNextButton;
	public GameObject gameUpReplayButton;

	public float cooldown = 1.0f;

	public bool hasCooledDown = true;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		GameObject obj = GameObject.FindGameObjectWithTag ("Player");
		
		if (obj == null) {
			Debug.LogError("player not found");
			return;
		}
		
		AnimalController animal = obj.gameObject.GetComponent<AnimalController>();
		
		if (animal == null) {
			Debug.LogError("animal not found");
			return;
		}
		
		if (animal.level.collectedOrb >= animal.level.requiredOrb) {
			arrow.gameObject.SetActive (true);
		}

		else {
			arrow.gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter(Collider other){
		
		if(other.CompareTag("Player")){
			GameObject obj = GameObject.FindGameObjectWithTag ("Player");
			
			if (obj == null) {
				Debug.LogError("player not found");
				return;
			}
	
			AnimalController animal = obj.gameObject.GetComponent<AnimalController>();
		
			if (animal == null) {
				Debug.LogError("animal not found");
				return;
			}

			if (animal.level.collectedOrb >= animal.level.requiredOrb) {

				// Repeated trigger entries after the win find isGameUp set and do not unlock or
				// log again.
				if(!GameManager.Instance.isGameUp){
					GameManager.Instance.isGameUp = true;
					int currLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
					int maxLevel = PlayerPrefs.GetInt("MaxLevel", 1);
					// Level 30 is treated as the last one, so its win screen hides the next button
					// and shifts the replay button sideways.
					if(currLevel >= 30){
						gameUpNextButton.SetActive(false);
						gameUpReplayButton.transform.localPosition = new Vector3(-9.57f, gameUpReplayButton.transform.localPosition.y, gameUpReplayButton.transform.localPosition.z);
					}

					Component playerControl =  obj.GetComponent("PlayerRelativeControl");
					playerControl.gameObject.SendMessage("disableScript"); 

					animal.animator.SetBool("isIdle",true);
					// Example: winning level 4 with MaxLevel 4 stores 5; replaying level 2 with
					// MaxLevel 5 keeps 5, because Max never lowers it.
					if(currLevel < 30) {
						currLevel++;
						PlayerPrefs.SetInt ("MaxLevel", Mathf.Max(maxLevel, currLevel));
					}
					PlayerPrefs.SetInt ("MaxLevel", Mathf.Max(maxLevel, currLevel));
					// Logs the level that was played.
					UniversalAnalytics.LogEvent("GamePlay",string.Concat("Level:",PlayerPrefs.GetInt("CurrentLevel", 1).ToString(),"pass"), "pass", 0);
					Debug.Log("Game Up");
				}

			}else {

				if(msgMenu == null)
				{
					Debug.LogError("MsgMenu not found");
					return;
				}

				msgMenu.SetActive(true);

				if(msgLabel == null)
				{
					Debug.LogError("msgLabel not found");
					return;
				}

				// Example: with 5 orbs required and 3 collected, the message asks for 2 more.
				msgLabel.text ="You don't have enough orbs, you need "+(animal.level.requiredOrb - animal.level.collectedOrb)+" more orbs.";

			}
		}
	}

	public void onMsgMenuClicked()
	{
		if(msgMenu == null)
		{
			Debug.LogError("MsgMenu not found");
			return;
		}
		
		msgMenu.SetActive(false);
	}

	void OnTriggerExit(Collider other){

		if(msgMenu == null)
		{
			Debug.LogError("MsgMenu not found");
			return;
		}
		
		msgMenu.SetActive(false);

	}

	public void SetCoolDown(){
		hasCooledDown = true;
	}
}
