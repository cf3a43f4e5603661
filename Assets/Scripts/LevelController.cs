/*
 * Holds one level's number, orb target and count, time and spawn points. On Start it asks the
 * OrbController to spawn requiredOrb orbs and the EnergyController to spawn one energy pickup.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
	
	public int number;
	public int requiredOrb;
	public int collectedOrb;
	public int time;
	public GameObject[] orbSpawnPoints;
	public GameObject[] energySpawnPoitns;


	// Use this for initialization
	void Start () 
	{
		
		OrbController orb = FindObjectOfType<OrbController>();
		// A requiredOrb of 0 spawns no orbs.
		for (int i =0; i<this.requiredOrb;i++){
			orb.SpawnPickup();
			Debug.Log("Spawing ORB"+i);
		}


		EnergyController energy = FindObjectOfType<EnergyController>();
        energy.SpawnPickup();
		
	}

	// Update is called once per frame
	void Update () {
	}



	
}
