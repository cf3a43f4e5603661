/*
 * Drives the player animal. Each frame it copies the CharacterController's velocity into Animator
 * parameters and looping footstep sounds. It also runs two repeating timers: one drains
 * energyMeter and one counts down the level's time. The timers start in steps: OnEnable schedules
 * HideGameHelp one second later, which sets isFirstRun, and then the first mouse release or any
 * movement calls StartGame, which hides the menu's game info and starts both timers. Both timers
 * skip their work while GameManager reports game over, paused or game up, and OnDisable cancels
 * them.
 */
using UnityEngine;

public class AnimalController : MonoBehaviour
{


	public CharacterController character;

	public Animator animator;

	public float energyMeter;

	public GameObject controller;
	
	public LevelController level;

	public bool isRunningSound;

	public bool isWalkingSound;

	/// <summary>
	/// Stays false until HideGameHelp runs, so clicks or movement in the first second after
	/// enabling cannot start the timers; StartGame clears it so later calls do not start the timers
	/// a second time.
	/// </summary>
	private bool isFirstRun;
	public float maxEnergy = 10f;
	public float minEnergy = 2f;
	public float energyTime = 1f;
	public float energyValue = 5f;


	void OnEnable()
	{
		Invoke("HideGameHelp",1);
		GameObject obj = GameObject.FindGameObjectWithTag("Level");
		level = obj.GetComponent<LevelController>();
	
	}

	void OnDisable()
	{
		CancelInvoke("consumeEnergy");
		CancelInvoke("TimerTick");
		level = null;
	}

	/// <summary>
	/// If no MenuManager is found it returns with isFirstRun still true, so the timers stay stopped
	/// and each later click or movement tries again.
	/// </summary>
	void StartGame(){

		if(isFirstRun){
			MenuManager mangr = FindObjectOfType<MenuManager>();
			if(mangr == null){
				return;
			}

			Debug.Log("I'm hiding everything ... muhahahaha "+character.velocity.magnitude);

			mangr.HideGameInfo();
			isFirstRun = false;
			// Example: with energyTime 1 and energyValue 5, energyMeter drops by 5 each second,
			// starting one second after this call.
			InvokeRepeating("consumeEnergy", energyTime, energyTime);

			InvokeRepeating("TimerTick",0,1);
		}

	}
	// Use this for initialization
	void Start ()
	{
		Debug.Log("Zalnotia says" + UnityPluginForWindowsPhone.DeviceNameProvider.GetDeviceName);

		if (controller) {
			Debug.Log ("Mein hoon controller, aur mera naam hai " + controller.name);
			MenuManager mangr = FindObjectOfType<MenuManager>();
			if(mangr == null){
				return;
			}
			mangr.controllers.Add(controller);
		}
		

		DirectionalBeacon dBeacon = FindObjectOfType<DirectionalBeacon>();
		dBeacon.beacon = this.gameObject;
		
	}

	public void HideGameHelp(){
		isFirstRun = true;
	
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp (0)) {
			StartGame();
		}

	
		if (character.velocity != Vector3.zero) {
			animator.SetBool ("isWalking", true);
			StartGame();
			
		} 
		else
		{
			animator.SetBool("isWalking",false);
		}

		float speed = character.velocity.magnitude;

		animator.SetFloat ("Speed", speed);

		animator.SetFloat ("EnergyLevel", energyMeter);


		// consumeEnergy clamps the meter to exactly 0, so this comparison catches the drained
		// state; Speed is then overwritten with 1 after the real speed was written above.
		if (energyMeter == 0) {
			Debug.Log ("energy finished");
			animator.SetFloat ("Speed", 1);
		}


		// The two sound flags make a footstep clip start once per change of gait rather than every
		// frame; for example, speed 1.5 plays the walking clip and speed 2 or more plays the
		// running clip.
		if (character.velocity == Vector3.zero) {

			isWalkingSound = false;
			isRunningSound = false;
			SoundManager.Instance.StopAllRunningSFX();
		} else {

			if (speed < 2f && speed > 0f && character.velocity != Vector3.zero) {
		
				if (!isWalkingSound) {

					isWalkingSound = true;
					isRunningSound = false;

					SoundManager.Instance.StopAllRunningSFX();
					SoundManager.Instance.PlaySFXClip (4, true, 1f);
				}
			
			} else if (speed >= 2f && character.velocity != Vector3.zero) {

				if (!isRunningSound) {

					isRunningSound = true;
					isWalkingSound = false;
					
					SoundManager.Instance.StopAllRunningSFX();
					SoundManager.Instance.PlaySFXClip (1, true, 1f);
				}
			
			}
		}

		animator.SetBool ("isGameOver", GameManager.Instance.isGameUp);
		if (GameManager.Instance.isGameUp) {
			animator.SetBool("isWalking",false);

		}
	}


	void FixedUpdate()
	{
		
		if (GameManager.Instance.isGamePaused) {
				character.Move(Vector3.zero);
		}
	}

	void consumeEnergy(){  //Method for removing the enery over time(seconds) graudually
		
		if (!GameManager.Instance.isGameOver && !GameManager.Instance.isGamePaused && !GameManager.Instance.isGameUp) {


			energyMeter -= energyValue;  //removing the energy value (units) graudually

			// Clamps at zero so a drain larger than what is left cannot push the meter negative.
			if (this.energyMeter <= 0) {

				energyMeter = 0;

			}
		}
	}

	public void InvokeActionAnimation(){

		if (GameManager.Instance.isGamePaused){
			
			return;
			
		}

		animator.SetTrigger("HeadBang");
	}

	public void TimerTick(){

		if (!GameManager.Instance.isGameOver && !GameManager.Instance.isGamePaused && !GameManager.Instance.isGameUp) {

			// Example: time 90 becomes 89 on this tick, which HUDRenderer shows as 1:29. At 0 it
			// logs the failure, cancels only TimerTick, and disables the animator and
			// CharacterController.
			this.level.time--;

			if(this.level.time <= 0)
			{	
				int currLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
				UniversalAnalytics.LogEvent("GamePlay",string.Concat("Level:",currLevel.ToString(),"Failed"), "Failed", 0);
				CancelInvoke("TimerTick");

				GameObject avatar = GameObject.FindGameObjectWithTag("Player");
				AnimalController animalController = avatar.GetComponent<AnimalController>();

				animalController.animator.enabled = false;
				character.enabled = false;
				isWalkingSound = false;
				isRunningSound = false;
					SoundManager.Instance.StopAllRunningSFX();

			}
			
		}
	}
}
