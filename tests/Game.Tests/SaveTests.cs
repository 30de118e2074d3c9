/*
 * Checks saving and the protection of values in memory and on disk, each test in its own GameHost
 * whose PersistentDataPath holds the files. Race records go into one file per drone type and read
 * back under keys such as min0, sec0 and milli0. SecurityPlayerPrefs writes its game and etc sets
 * to encrypted files, which a fresh instance reloads over its defaults. The protected value types
 * of the Global and Lorvovan.Security namespaces are checked for round trips and for a quit
 * request after their stored field is altered, and Cryptography is checked on strings, bytes and
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Global;
using Lorvovan.Security;
using SerialCommunication;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		[Theory]
		[InlineData(DroneType.Lorvovan, "whitecity_lorvovan.sav")]
		[InlineData(DroneType.LorvovanDrive, "whitecity_lorvovanDrive.sav")]
		[InlineData(DroneType.Lightrone, "whitecity_lightrone.sav")]
		public void RaceRecordsRoundTripInTheirDroneFile(DroneType drone, string file)
		{
			using (var host = new GameHost())
			{
				// Minutes, seconds and milliseconds come as parallel arrays; index i becomes keys
				// min i, sec i and milli i.
				SaveData.Instance.SaveWhiteCityRecordTime(new[] { 1, 2 }, new[] { 30, 40 }, new[] { 500, 600 }, drone);

				// Only the chosen drone's file is written.
				Assert.Equal(new[] { file }, Array.ConvertAll(Directory.GetFiles(host.PersistentDataPath), Path.GetFileName));
				Dictionary<string, int> record = SaveData.Instance.LoadWhiteCityRecordTime(drone);
				// Three keys per course, so two courses give 6.
				Assert.Equal(6, record.Count);
				Assert.Equal(new[] { 1, 30, 500, 2, 40, 600 }, new[] { record["min0"], record["sec0"], record["milli0"], record["min1"], record["sec1"], record["milli1"] });
			}
		}

		[Fact]
		public void RaceRecordsOfAnotherDroneAreEmpty()
		{
			using (new GameHost())
			{
				SaveData.Instance.SaveWhiteCityRecordTime(new[] { 1 }, new[] { 2 }, new[] { 3 }, DroneType.Lorvovan);

				// Loading a drone that has no file gives an empty dictionary rather than an error.
				Assert.Empty(SaveData.Instance.LoadWhiteCityRecordTime(DroneType.Lightrone));
			}
		}

		[Fact]
		public void EncryptedStoreRoundTripsGameAndEtcThroughItsFiles()
		{
			using (var host = new GameHost())
			{
				SecurityPlayerPrefs prefs = SecurityPlayerPrefs.Instance;
				Assert.False(prefs.IsExistGame());
				Assert.False(prefs.IsExistEtc());
				prefs.saveGame.droneType.Value = 2;
				prefs.saveGame.wolfHP.Value = 4321;
				prefs.saveEtc.etcTwo.Value = 7;
				prefs.saveEtc.etcTen.Value = -3;
				prefs.SaveGame();
				prefs.SaveEtc();

				Assert.True(prefs.IsExistGame());
				Assert.True(prefs.IsExistEtc());
				byte[] game = File.ReadAllBytes(Path.Combine(host.PersistentDataPath, "sdata_1.dat"));
				// The game file's length is a multiple of 16, and 4321 does not appear in it as
				// text.
				Assert.Equal(0, game.Length % 16);
				Assert.DoesNotContain("4321", System.Text.Encoding.UTF8.GetString(game));

				// A fresh player: defaults first, then the files.
				EngineLoop.Reset();
				// Clearing the private static mInstance by reflection makes Instance build a new
				// object.
				typeof(SecurityPlayerPrefs).GetField("mInstance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
				SecurityPlayerPrefs loaded = SecurityPlayerPrefs.Instance;
				Assert.NotSame(prefs, loaded);
				// Before LoadGame, the fresh instance holds the default of 300.
				Assert.Equal(300u, loaded.saveGame.wolfHP.Value);
				loaded.LoadGame();
				loaded.LoadEtc();

				Assert.Equal(2, loaded.saveGame.droneType.Value);
				Assert.Equal(4321u, loaded.saveGame.wolfHP.Value);
				// tigerAttack was never set, so after loading it keeps its default of 100.
				Assert.Equal(100u, loaded.saveGame.tigerAttack.Value);
				Assert.Equal(7, loaded.saveEtc.etcTwo.Value);
				Assert.Equal(-3, loaded.saveEtc.etcTen.Value);
				Assert.False(EngineLoop.QuitRequested);
			}
		}

		[Fact]
		public void EncryptedStoreKeepsDefaultsWithoutFiles()
		{
			using (new GameHost())
			{
				SecurityPlayerPrefs prefs = SecurityPlayerPrefs.Instance;
				prefs.LoadGame();
				prefs.LoadEtc();

				// With no files present, loading leaves every default in place.
				Assert.Equal(1, prefs.saveGame.voiceCheckCommand.Value);
				Assert.Equal(1000u, prefs.saveGame.wolfTP.Value);
				Assert.Equal(0, prefs.saveEtc.etcOne.Value);
			}
		}

		/// <summary>
		/// Each protected type is built from a value of its own type; strings are also tried with a
		/// one-letter value.
		/// </summary>
		[Theory]
		[InlineData(typeof(Global.SecurityByte), (byte)200)]
		[InlineData(typeof(Global.SecurityInt32), -123456)]
		[InlineData(typeof(Global.SecurityUInt32), 4000000000u)]
		[InlineData(typeof(Global.SecurityFloat), 1.5f)]
		[InlineData(typeof(Global.SecurityInt64), -9000000000L)]
		[InlineData(typeof(Global.SecurityUInt64), 18000000000000000000UL)]
		[InlineData(typeof(Global.SecurityString), "drone")]
		[InlineData(typeof(Global.SecurityString), "d")]
		[InlineData(typeof(Lorvovan.Security.SecurityByte), (byte)200)]
		[InlineData(typeof(Lorvovan.Security.SecurityInt32), -123456)]
		[InlineData(typeof(Lorvovan.Security.SecurityUInt32), 4000000000u)]
		[InlineData(typeof(Lorvovan.Security.SecurityFloat), 1.5f)]
		[InlineData(typeof(Lorvovan.Security.SecurityInt64), -9000000000L)]
		[InlineData(typeof(Lorvovan.Security.SecurityUInt64), 18000000000000000000UL)]
		[InlineData(typeof(Lorvovan.Security.SecurityString), "drone")]
		[InlineData(typeof(Lorvovan.Security.SecurityString), "d")]
		public void ProtectedValueReadsBackAndAsksToQuitWhenItsMemoryIsChanged(Type type, object value)
		{
			using (new GameHost())
			{
				object protectedValue = Activator.CreateInstance(type, value);
				var property = type.GetProperty("Value");

				Assert.Equal(value, property.GetValue(protectedValue));
				Assert.False(EngineLoop.QuitRequested);
				object masked = GameHost.Get<object>(protectedValue, "_value");
				// The stored _value differs from the plain value.
				Assert.NotEqual(value, masked);
				// The same value written again takes another key.
				Assert.NotEqual(GameHost.Get<object>(protectedValue, "_key"), GameHost.Get<object>(Activator.CreateInstance(type, value), "_key"));

				// Byte-array storage is changed in its first byte; any other storage has its low
				// bit flipped.
				if (masked is byte[] bytes)
					bytes[0] ^= 1;
				else
					Player.Scenes.Set(protectedValue, "_value", FlipLowBit(masked));
				// Reading Value again must notice the change and set QuitRequested.
				property.GetValue(protectedValue);

				Assert.True(EngineLoop.QuitRequested);
			}
		}

		private static object FlipLowBit(object masked)
		{
			// Only int, uint and long are matched by type; anything else must be a boxed ulong, or
			// the cast throws.
			switch (masked)
			{
				case int i: return i ^ 1;
				case uint u: return u ^ 1u;
				case long l: return l ^ 1L;
				default: return (ulong)masked ^ 1UL;
			}
		}

		[Fact]
		public void CryptographyRoundTripsStringsBytesAndFiles()
		{
			using (var host = new GameHost())
			{
				// Non-ASCII text and a password with a space must round trip.
				string cipher = Cryptography.Encrypt("드론 save 123", "pass word");
				Assert.NotEqual("드론 save 123", cipher);
				Assert.Equal("드론 save 123", Cryptography.Decrypt(cipher, "pass word"));

				byte[] clear = { 0, 1, 2, 250, 255 };
				// Bytes include both 0 and 255.
				Assert.Equal(clear, Cryptography.Decrypt(Cryptography.Encrypt(clear, "pw"), "pw"));

				string plain = Path.Combine(host.PersistentDataPath, "plain.txt");
				string encrypted = Path.Combine(host.PersistentDataPath, "plain.enc");
				string decrypted = Path.Combine(host.PersistentDataPath, "plain.out");
				// 5003 characters, longer than the short text written over it below.
				File.WriteAllText(plain, new string('x', 5000) + "end");
				Cryptography.Encrypt(plain, encrypted, "pw");
				Cryptography.Decrypt(encrypted, decrypted, "pw");
				Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted));
				Assert.Equal(File.ReadAllText(plain), File.ReadAllText(decrypted));

				// Written over the longer files of the round trip above, nothing of them is left.
				File.WriteAllText(plain, "short");
				Cryptography.Encrypt(plain, encrypted, "pw");
				Cryptography.Decrypt(encrypted, decrypted, "pw");
				Assert.Equal("short", File.ReadAllText(decrypted));
			}
		}

		[Fact]
		public void CryptographyFailsWithAWrongPassword()
		{
			string cipher = Cryptography.Encrypt("record 01:23:456", "right");

			// ThrowsAny also accepts subtypes of CryptographicException.
			Assert.ThrowsAny<CryptographicException>(() => Cryptography.Decrypt(cipher, "wrong"));
		}
	}
}
