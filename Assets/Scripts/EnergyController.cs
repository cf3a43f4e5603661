/*
 * Energy pickup. Its spawn points come from the player's level. Collecting one adds 2 to the
 * animal's energyMeter, capped at maxEnergy, then spawns the next pickup and shows a particle
 * effect.
 */
using UnityEngine;

public class EnergyController : PickupController {

	// Use this for initialization
	public void OnStart () {

		SpawnPickup();
	}

	public override void InitializeSpawnPoints()
	{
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

		this.spawnPoints = animal.level.energySpawnPoitns;
	}

	public override void ConsumePickup()
	{
		GameObject obj = GameObject.FindGameObjectWithTag ("Player");
		
		if (obj == null) {
			Debug.LogError("player not found");
			return;
		}
		
		AnimalController animal = obj.GetComponent<AnimalController>();
		
		if (animal == null) {
			Debug.LogError("animal not found");
			return;
		}

		// Example: with maxEnergy 10 and energyMeter 9 the meter becomes 11, and the check below
		// clamps it back to 10.
		animal.energyMeter += 2;

		SoundManager.Instance.PlaySFXClip (0, false, 1f);

		if (animal.energyMeter >= animal.maxEnergy){

			animal.energyMeter = animal.maxEnergy;

		}

		Component playerControl =  obj.GetComponent("PlayerRelativeControl");
		// Sends resetEnergy to the player's scripts, then pushes EnergyLevel to the animator at
		// once instead of waiting for the animal's next Update.
		playerControl.gameObject.SendMessage("resetEnergy"); 

		animal.animator.SetFloat ("EnergyLevel", animal.energyMeter);

		SpawnPickup ();
	
		ShowParticle();
	
	}
}
