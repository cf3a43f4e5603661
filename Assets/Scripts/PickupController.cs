using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns pickups from its prefab at its spawn points in turn. When the Player touches one, it leaves
/// spawnedObjects and the scene, and ConsumePickup runs.
/// </summary>
public class PickupController : MonoBehaviour {

	public GameObject pickupPrefab;

	public GameObject particlePrefab;

	public float pickupRadius = 1f;

	public GameObject[] spawnPoints;

	// Oldest first.
	public List<GameObject> spawnedObjects = new List<GameObject>();

	private int nextSpawnPoint;

	private Vector3 lastPickupPosition;

	public virtual void InitializeSpawnPoints()
	{
	}

	public virtual void ConsumePickup()
	{
	}

	public void SpawnPickup()
	{
		if (spawnPoints == null || spawnPoints.Length == 0) {
			InitializeSpawnPoints();
		}
		GameObject pickup = (GameObject)Instantiate(pickupPrefab);
		pickup.transform.position = spawnPoints[nextSpawnPoint++ % spawnPoints.Length].transform.position;
		spawnedObjects.Add(pickup);
	}

	public void ShowParticle()
	{
		GameObject particle = (GameObject)Instantiate(particlePrefab);
		particle.transform.position = lastPickupPosition;
	}

	void FixedUpdate()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player == null) {
			return;
		}
		GameObject pickup = spawnedObjects.Find(p => Vector3.Distance(p.transform.position, player.transform.position) < pickupRadius);
		if (pickup != null) {
			spawnedObjects.Remove(pickup);
			lastPickupPosition = pickup.transform.position;
			Destroy(pickup);
			ConsumePickup();
		}
	}
}
