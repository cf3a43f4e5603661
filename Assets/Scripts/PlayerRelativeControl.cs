using UnityEngine;

/// <summary>
/// Moves the player animal by the joystick: the horizontal axis turns it, the vertical one moves it
/// forward. Once its energy has run out it only walks, until resetEnergy says energy is back.
/// </summary>
public class PlayerRelativeControl : MonoBehaviour {

	public float runSpeed = 5f;

	public float walkSpeed = 1.5f;

	public float turnSpeed = 180f;

	private bool isTired;

	void Update () {
		if (GetComponent<AnimalController>().energyMeter == 0) {
			isTired = true;
		}

		transform.localEulerAngles += new Vector3(0, Input.GetAxis("Horizontal") * turnSpeed * Time.deltaTime, 0);

		float speed = isTired ? walkSpeed : runSpeed;
		GetComponent<CharacterController>().Move(transform.forward * Input.GetAxis("Vertical") * speed * Time.deltaTime);
	}

	void resetEnergy () {
		isTired = false;
	}

	// Stops the control once the level is cleared.
	void disableScript () {
		enabled = false;
		GetComponent<CharacterController>().Move(Vector3.zero);
	}
}
