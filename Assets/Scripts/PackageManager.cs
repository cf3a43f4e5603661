/*
 * Lazily created singleton whose only member is its shared instance.
 */
using UnityEngine;


public class PackageManager {
	private static PackageManager mInstance = null;
	
	public static PackageManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new PackageManager();
			}
			return mInstance;
		}
	}
	
}
