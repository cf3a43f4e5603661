using UnityEngine;


//////// Extension Classes


// Template for the controlled effect, use this if you don't want to make your own effect extension
public class EffectScriptSample : NcEffectBehaviour
{
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	void FixedUpdate()
	{
	}
	public void LateUpdate()
	{

	}
	
	
	void OnDrawGizmos()
	{
	}
}

// detachment object goes with the GameObject having this Script
public class NcDetachObject : NcEffectBehaviour
{
	public GameObject m_LinkGameObject;

	/// <summary>
	/// The component is added to parentObj, and linkObject is the object whose speed follows it.
	/// </summary>
	public static void Create(GameObject parentObj, GameObject linkObject)
	{
		NcDetachObject cDetachObject;
		cDetachObject = parentObj.AddComponent<NcDetachObject>();
		cDetachObject.m_LinkGameObject = linkObject;
	}

	// method to trigger when effect is instantly controlled
	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
		// Only runtime speed changes are forwarded to the linked object. Others are ignored.
		if (bRuntime)
		{
			NcEffectBehaviour.AdjustSpeedRuntime(m_LinkGameObject, fSpeedRate);		
		}
	}
}

public class NcDisableDelayActive : MonoBehaviour{}

// Destroys its GameObject as soon as it wakes
public class NcDontActive : NcEffectBehaviour
{
	void Awake()
	{
		Destroy(gameObject);
	}

	void OnEnable()
	{}
}
