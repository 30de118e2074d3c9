using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Global;
using UnityEngine;
using WhiteCity;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The player's own music: WhiteCityManager.CheckBGM on a temporary BGM folder, wav cache and
	/// list, run through the engine loop.
	/// </summary>
	public class BgmTests
	{
		// Half a second of a 440 Hz tone, mono, 22050 Hz.
		private static string ToneMp3([CallerFilePath] string testFile = "")
		{
			return Path.Combine(Path.GetDirectoryName(testFile), "Data", "tone.mp3");
		}

		private readonly struct Paths
		{
			public readonly string Bgm, Wav, List, Mp3, WavFile;

			public Paths(GameHost host)
			{
				Bgm = Path.Combine(host.PersistentDataPath, "BGM");
				Wav = Path.Combine(host.PersistentDataPath, "wav");
				List = Path.Combine(host.PersistentDataPath, "bgmlist.sav");
				Mp3 = Path.Combine(Bgm, "tone.mp3");
				WavFile = Path.Combine(Wav, "tone.wav");
				Directory.CreateDirectory(Bgm);
				File.WriteAllBytes(Path.Combine(Bgm, ".gitkeep"), new byte[0]);
				File.Copy(ToneMp3(), Mp3);
				GlobalInstance g = GlobalInstance.Instance;
				Player.Scenes.Set(g, "bgmPath", Bgm);
				Player.Scenes.Set(g, "wavPath", Wav);
				Player.Scenes.Set(g, "savebgmPath", List);
			}
		}

		/// <summary>A fresh manager runs CheckBGM; true when endLoadingAction fired.</summary>
		private static bool RunCheckBgm()
		{
			GlobalInstance.Instance.BGMClip.Clear();
			if (GameObject.Find("Test Scene") == null)
				new GameObject("Test Scene").AddComponent<TestScene>();
			WhiteCityManager manager = new GameObject("WhiteCityManager").AddComponent<WhiteCityManager>();
			Player.Scenes.Set(manager, "m_LoadingUI", new GameObject("Loading"));
			bool ended = false;
			manager.endLoadingAction = () => ended = true;
			manager.CheckBGM();
			return EngineLoop.RunUntil(() => ended, 10f);
		}

		/// <summary>A wav of the given length in seconds, 8 kHz mono 8-bit, all silence.</summary>
		private static void WriteMarkerWav(string path, float seconds)
		{
			int size = (int)(8000 * seconds);
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
				w.Write(36 + size);
				w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
				w.Write(16);
				w.Write((short)1);
				w.Write((short)1);
				w.Write(8000);
				w.Write(8000);
				w.Write((short)1);
				w.Write((short)8);
				w.Write(System.Text.Encoding.ASCII.GetBytes("data"));
				w.Write(size);
				w.Write(new byte[size]);
			}
		}

		[Fact]
		public void CheckBgmConvertsTheMp3ListsItAndLoadsItsClip()
		{
			using (GameHost host = new GameHost())
			{
				Paths p = new Paths(host);

				Assert.True(RunCheckBgm());

				byte[] wav = File.ReadAllBytes(p.WavFile);
				Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
				Assert.Equal(1, BitConverter.ToInt16(wav, 20));
				Assert.Equal(1, BitConverter.ToInt16(wav, 22));
				Assert.Equal(22050, BitConverter.ToInt32(wav, 24));
				Assert.Equal(16, BitConverter.ToInt16(wav, 34));
				int dataSize = BitConverter.ToInt32(wav, 40);
				Assert.Equal(wav.Length - 44, dataSize);
				Assert.InRange(dataSize / 2 / 22050f, 0.45f, 0.6f);
				int peak = 0;
				for (int i = 44; i + 1 < wav.Length; i += 2)
					peak = Math.Max(peak, Math.Abs((int)BitConverter.ToInt16(wav, i)));
				Assert.InRange(peak, 6000, 10000);

				Assert.Equal(new[] { "tone", new FileInfo(p.Mp3).Length.ToString(), p.Mp3, p.WavFile },
					File.ReadAllLines(p.List));

				AudioClip clip = Assert.Single(GlobalInstance.Instance.BGMClip);
				Assert.Equal("tone.mp3", clip.name);
				Assert.Equal(AudioDataLoadState.Loaded, clip.loadState);
				Assert.InRange(clip.length, 0.45f, 0.6f);
			}
		}

		[Theory]
		[InlineData(false, 2f)]
		[InlineData(true, 0.5f)]
		public void ASavedListConvertsAgainOnlyWhenTheSizeChanged(bool sizeChanged, float expectedLength)
		{
			using (GameHost host = new GameHost())
			{
				Paths p = new Paths(host);
				Assert.True(RunCheckBgm());
				string[] saved = File.ReadAllLines(p.List);
				// A wav of another length shows whether the second run wrote the cache again.
				WriteMarkerWav(p.WavFile, 2f);
				if (sizeChanged)
					File.WriteAllLines(p.List, new[] { saved[0], "1", saved[2], saved[3] });

				Assert.True(RunCheckBgm());

				Assert.InRange(Assert.Single(GlobalInstance.Instance.BGMClip).length, expectedLength - 0.1f, expectedLength + 0.1f);
				Assert.Equal(saved, File.ReadAllLines(p.List));
			}
		}

		[Fact]
		public void TheRaceSkipsAFileThatIsNoMp3AndPlaysThePlayersFirstClip()
		{
			using (GameHost host = new GameHost())
			{
				Paths p = new Paths(host);
				File.Copy(p.Mp3, Path.Combine(p.Bgm, "tone2.mp3"));
				File.WriteAllText(Path.Combine(p.Bgm, "notes.mp3"), "not an mp3");
				global::WhiteCity.WhiteCity race = Player.WhiteCityScene.Create();
				GameObject loading = GameHost.Get<GameObject>(GameHost.Get<WhiteCityManager>(race, "m_GameManager"), "m_LoadingUI");
				Assert.True(EngineLoop.RunUntil(() => !loading.activeSelf, 15f));

				Assert.Equal(new[] { "tone.wav", "tone2.wav" }, Array.ConvertAll(Directory.GetFiles(p.Wav), Path.GetFileName).OrderBy(n => n));
				Assert.Equal(8, File.ReadAllLines(p.List).Length);
				Assert.Equal(2, GlobalInstance.Instance.BGMClip.Count);
				Assert.Same(GlobalInstance.Instance.BGMClip[0], GameHost.Get<AudioSource>(race, "m_BGM").clip);
			}
		}

		[Fact]
		public void NoMp3LeftRemovesTheCachedWavsAndTheList()
		{
			using (GameHost host = new GameHost())
			{
				Paths p = new Paths(host);
				Assert.True(RunCheckBgm());
				File.Delete(p.Mp3);

				Assert.True(RunCheckBgm());

				Assert.Empty(Directory.GetFiles(p.Wav));
				Assert.False(File.Exists(p.List));
				Assert.Empty(GlobalInstance.Instance.BGMClip);
			}
		}
	}
}
