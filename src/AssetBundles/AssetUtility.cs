/*
 * Maps the running platform to a bundle folder name and holds the output folder name that the
 * downloader builds its path from.
 */
using UnityEngine;

namespace AssetBundles
{
	public class AssetUtility
	{
		// Member Variable Area
		// ==================================================
		public const string AssetBundlesOutputPath = "AssetBundles";
		// ==================================================

		// Member Method Area
		// ==================================================
		public static string GetPlatformName()
		{
			return GetPlatformForAssetBundles(Application.platform);
		}

		private static string GetPlatformForAssetBundles(RuntimePlatform platform)
		{
			switch(platform)
			{
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.WebGLPlayer:
					return "WebGL";
				case RuntimePlatform.WindowsPlayer:
					return "Windows";
				case RuntimePlatform.OSXPlayer:
					return "OSX";
				// The editor and any other unlisted platform yield null, so callers must handle a
				// missing name.
				default:
					return null;
			}
		}
		// ==================================================
	}
}
