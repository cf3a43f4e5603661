// Stand-in for FXMaker's NcEffectBehaviour, the base of its effect scripts: run-time speed changes.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }

	// Tells every effect on the object and its children of the new speed, as a run-time change.
	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		foreach (NcEffectBehaviour effect in target.GetComponentsInChildren<NcEffectBehaviour>())
			effect.OnUpdateEffectSpeed(fSpeedRate, true);
	}
}
