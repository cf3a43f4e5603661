/*
 * Sets up and refreshes the gameplay HUD. Awake instantiates the level prefab and the animal
 * prefab chosen by the CurrentLevel and CurrentAnimal preferences, so a Player-tagged animal can
 * exist by the time OnEnable looks it up. Start shows the level's info menu. Each physics step
 * writes orb progress to the HUD and, while play is running, energy and remaining time; it sets
 * isGameOver when the clock reads 0:00.
 */
using UnityEngine;

public class HUDRenderer : MonoBehaviour
{
	public UILabel energyLabel;
	public UILabel orbLabel;
	public UILabel timeLabel;
	public UIProgressBar orbBar; 
	public UIProgressBar energyBar;

	private AnimalController animal;


	void Awake(){
		int currLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
		// Example: CurrentLevel 3 loads Prefabs/Levels/Level3, and with no stored value Level1 is
		// loaded.
		Instantiate(Resources.Load("Prefabs/Levels/Level"+currLevel, typeof(GameObject)));
	   
		int currAnimal = PlayerPrefs.GetInt("CurrentAnimal", 1);  // 1 is played by default

		
		Instantiate(Resources.Load("Prefabs/Zebra/Zebra"+currAnimal, typeof(GameObject)));


		UniversalAnalytics.LogScreenView("GamePlay");

	}


	// Use this for initialization
	void Start ()
	{   

		LevelController contrlr = FindObjectOfType<LevelController>();
		
		MenuManager mgr = FindObjectOfType<MenuManager>();
		if(mgr == null){
			
			return;
		}

		
		mgr.ShowGameInfoMenu(contrlr.number,contrlr.requiredOrb);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


	void OnEnable()
	{
		GameObject obj = GameObject.FindGameObjectWithTag ("Player");
		
		if (obj == null) {
			Debug.LogError("player not found");
			return;
		}
		
		animal = obj.gameObject.GetComponent<AnimalController>();
		
		if (animal == null) {
			Debug.LogError("animal not found");
			return;
		}
		
	}

	void FixedUpdate()
	{
		
		if (orbLabel != null) {
			orbLabel.text = string.Empty + animal.level.collectedOrb + "/" + animal.level.requiredOrb;
		}
		
		if (orbBar != null) {
			// The float cast makes this a fractional division, so 3 of 5 orbs fills the bar to
			// 0.6.
			orbBar.value = (float)animal.level.collectedOrb / animal.level.requiredOrb;
		}
		
		if(!GameManager.Instance.isGameOver && !GameManager.Instance.isGamePaused && !GameManager.Instance.isGameUp){

			if (energyLabel != null) energyLabel.text = string.Empty + animal.energyMeter.ToString("#,0.0") + "/" + animal.maxEnergy;
			if (energyBar != null) energyBar.value = animal.energyMeter / animal.maxEnergy;
			
			// Example: time 125 gives 2 minutes and 5 seconds, shown as 2:05 because the format
			// pads seconds to two digits.
			int seconds = animal.level.time % 60;
			int minutes = animal.level.time / 60;
			
			string time = "" + minutes + ":" + seconds.ToString("#,00");
			timeLabel.text = "" + time;
			
			// A time of 0 formats as 0:00, so this text check ends play when the countdown runs
			// out.
			if (time == "0:00"){
				GameManager.Instance.isGameOver = true;
			} 
		}
	}
}
