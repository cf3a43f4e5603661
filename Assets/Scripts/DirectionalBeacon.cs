/*
 * Each physics step turns a HUD arrow toward the first spawned pickup of the assigned
 * PickupController, or toward lover once none remain. The direction is measured from the beacon
 * object, which AnimalController assigns on Start. The arrow is looked up by tag while unset, and
 * it is hidden once the game is up.
 */
using UnityEngine;

public class DirectionalBeacon : MonoBehaviour {

	public PickupController controller;

	public GameObject lover;

	public GameObject beacon;

	public GameObject arrow;

	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		if (arrow == null) {
			arrow = GameObject.FindGameObjectWithTag("GiraffeBeacon");
		}
		
		GameObject target = null;
		if (controller.spawnedObjects.Count > 0) 
		{
			target = controller.spawnedObjects[0];
		} 
		else 
		{
			target = lover;
		}

		if (beacon == null) {
			return;
		}

		// The target is moved into beacon's local space, and Atan2(x, z) gives its bearing from
		// beacon's forward axis; a target directly to the right gives 90, applied as -90 on z.
		Vector3 relativePoint = beacon.transform.InverseTransformPoint(target.transform.position);
		
		float angle = Mathf.Atan2(relativePoint.x, relativePoint.z) * Mathf.Rad2Deg;
		
		arrow.transform.localEulerAngles = new Vector3(arrow.transform.localEulerAngles.x,arrow.transform.localEulerAngles.y, -angle);

		if(GameManager.Instance.isGameUp)
		{
			arrow.gameObject.SetActive(false);
		} else {
			arrow.gameObject.SetActive(true);
		}
	}
}
