using UnityEngine;

/// <summary>
/// Orbs spawn at the orb points of the level the player animal holds; each one taken counts towards
/// the level's required orbs.
/// </summary>
public class OrbController : PickupController {

	public override void InitializeSpawnPoints()
	{
		this.spawnPoints = FindObjectOfType<AnimalController>().level.orbSpawnPoints;
	}

	public override void ConsumePickup()
	{
		FindObjectOfType<AnimalController>().level.collectedOrb++;

		SoundManager.Instance.PlaySFXClip (0, false, 1f);

		ShowParticle();
	}
}
