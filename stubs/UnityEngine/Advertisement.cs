// Stands in for the Unity Ads plug-in: UnityEngine.Advertisements.Advertisement (an ad "plays" by printing).
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported {
			get { return true; }
		}

		public static void Initialize (string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady ()
		{
			return initialized;
		}

		public static void Show ()
		{
			Console.WriteLine ("[Ad] network ad played");
		}
	}
}
