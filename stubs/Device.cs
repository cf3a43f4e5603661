// Stand-in for the device's Java side, reached through Unity's Java bridge: Unity's player activity and
// the ads SDK, whose installed-package check answers from INSTALLED_PACKAGES (package ids, comma separated).
using System;
using System.Linq;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static object currentActivity = new object();
	}
}

namespace com.elretec.ads
{
	public class NuttyAds
	{
		static readonly NuttyAds instance = new NuttyAds();

		public static NuttyAds getInstance()
		{
			return instance;
		}

		public bool isApplicationInstalled(object activity, string packageId)
		{
			string installed = Environment.GetEnvironmentVariable("INSTALLED_PACKAGES") ?? string.Empty;
			return installed.Split(',').Select(p => p.Trim()).Contains(packageId);
		}
	}
}
