using UnityEngine;

/// <summary>
/// Instance is the scene's object of type T, made on first use when there is none. Once
/// applicationIsQuitting is set, it gives null instead of making a new one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static bool applicationIsQuitting = false;

	public static T Instance
	{
		get
		{
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
				if (_instance == null && !applicationIsQuitting) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
