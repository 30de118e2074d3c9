using System;
using System.IO;
using System.Net;
using Asset;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DownloadTests
	{
		/// <summary>
		/// Runs the download scene (m_IsSkip as given) until Intro loads, in the host's temporary
		/// folder as working directory; returns the component and whether Intro came.
		/// </summary>
		private static UpadteAssetBundle RunToIntro(GameHost host, bool skip, out bool reachedIntro)
		{
			string cwd = Environment.CurrentDirectory;
			Environment.CurrentDirectory = host.PersistentDataPath;
			try
			{
				EngineLoop.SceneLoader = Player.Scenes.Create;
				EngineLoop.LoadFirstScene("AssetDownload");
				var download = UnityEngine.Object.FindObjectOfType<UpadteAssetBundle>();
				Player.Scenes.Set(download, "m_IsSkip", skip);
				reachedIntro = EngineLoop.RunUntil(() => EngineLoop.SceneHistory.Contains("Intro"), 5f);
				return download;
			}
			finally
			{
				Environment.CurrentDirectory = cwd;
			}
		}

		private static string DownloadedFile(GameHost host)
		{
			return Path.Combine(host.PersistentDataPath, "AssetBundles", "Download", "test.unity3d");
		}

		[Fact]
		public void DownloadsOncePerListedBundleThenLoadsIntro()
		{
			using (var host = new GameHost())
			using (HttpListener server = AssetServer.Program.Start())
			{
				UpadteAssetBundle download = RunToIntro(host, false, out bool reachedIntro);

				Assert.True(reachedIntro);
				Assert.Equal(new[] { "AssetDownload", "Intro" }, EngineLoop.SceneHistory);
				Assert.Equal(AssetServer.Program.BundleNames, GameHost.Get<string[]>(download, "assetBundleNames"));
				Assert.Equal(AssetServer.Program.BundleNames.Length, GameHost.Get<int>(download, "downloadCount"));
				Assert.Equal(100, GameHost.Get<int>(download, "downloadPercent"));
				Assert.Equal(string.Join("\n", AssetServer.Program.BundleNames) + "\n", File.ReadAllText(DownloadedFile(host)));
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void SkipOrServerDownStillReachesIntroWithoutDownloading(bool skip)
		{
			using (var host = new GameHost())
			{
				DateTime started = DateTime.UtcNow;
				UpadteAssetBundle download = RunToIntro(host, skip, out bool reachedIntro);

				Assert.True(reachedIntro);
				Assert.Equal(new[] { "AssetDownload", "Intro" }, EngineLoop.SceneHistory);
				Assert.True(Time.frameCount <= 3);
				Assert.True(DateTime.UtcNow - started < TimeSpan.FromSeconds(3));
				Assert.Equal(skip ? null : new string[0], GameHost.Get<string[]>(download, "assetBundleNames"));
				Assert.Equal(0, GameHost.Get<int>(download, "downloadCount"));
				Assert.False(File.Exists(DownloadedFile(host)));
			}
		}
	}
}
