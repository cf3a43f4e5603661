/*
 * Re-lays out the UIGrid on this object whenever the editor validates it.
 */
using UnityEngine;

public class RearraneGrid : MonoBehaviour {


	void OnValidate()
	{
			gameObject.GetComponent<UIGrid> ().Reposition ();
	}

}
