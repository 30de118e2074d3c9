/*
 * Tests the serial link between the game and a controller device served over a pty, and the
 * protocol types behind it. A Rig sets up a host, a SerialConnector and, on request, a Device
 * whose port file lives in the host's persistent data folder. Tests write framed bytes from the
 * device, run engine frames through Until until the connector has read them, and then check the
 * global left and right controllers or the text the device reports receiving. Other tests call the
 * connector's private ApplyData by reflection, with no port, to check dead zone, play state and
 * button hold timing. The last tests check message round trips, wire byte layouts and hex
 * formatting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Global;
using SerialCommunication;
using SerialCommunication.Protocol;
using SerialDevice;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SerialTests
	{
		/// <summary>
		/// Every assertion reads these two global controllers, which are the ones the connector
		/// writes into.
		/// </summary>
		private static DFController Left { get { return GlobalInstance.Instance.ControllerLeft; } }

		private static DFController Right { get { return GlobalInstance.Instance.ControllerRight; } }

		/// <summary>A player with a SerialConnector and, once started, the stand-in device; all undone on Dispose.</summary>
		private sealed class Rig : IDisposable
		{
			public readonly GameHost Host = new GameHost();
			public readonly SerialConnector Connector;
			public Device Device;
			public string Connected, Closed;

			/// <summary>With race, the connector is the one the race scene holds, and the race is started.</summary>
			public Rig(bool race = false)
			{
				// Set before the connector exists, because ApplyData clears input while PlayGame
				// is false, as the stick theory's false case shows.
				GlobalInstance.Instance.PlayGame = true;
				if (race)
					RaceTests.StartRace(DroneType.LorvovanDrive);
				// A race rig takes the connector the loaded race scene created, rather than adding
				// a fresh one.
				Connector = race ? UnityEngine.Object.FindObjectOfType<SerialConnector>() : new GameObject("SerialConnector").AddComponent<SerialConnector>();
				// Tests poll these two fields. The race test puts Connected back to null so that
				// it can see a second connection.
				Connector.connectAction = port => Connected = port;
				Connector.disconnectAction = message => Closed = message;
			}

			public void StartDevice()
			{
				// The connector is expected to find this path by its own search and to report the
				// device's PortPath on connect.
				Device = new Device(Path.Combine(Host.PersistentDataPath, "ttyUSB0"));
			}

			public void Dispose()
			{
				// The registry directory is removed recursively when it exists, so no port entry
				// carries into the next test.
				UnityEngine.Object.DestroyImmediate(Connector.gameObject);
				Device?.Dispose();
				if (Directory.Exists(GameHost.RegistryPath))
					Directory.Delete(GameHost.RegistryPath, true);
				Host.Dispose();
			}
		}

		/// <summary>Runs frames, giving the pty a moment between them, until the condition holds.</summary>
		private static bool Until(Func<bool> condition)
		{
			// The limit is 10 s of wall time, not game time. A frame always runs before the check.
			// A timeout returns false, and callers turn that into a failure with Assert.True.
			var watch = Stopwatch.StartNew();
			while (watch.Elapsed.TotalSeconds < 10)
			{
				EngineLoop.Frame();
				if (condition())
					return true;
				Thread.Sleep(2);
			}
			return false;
		}

		[Fact]
		public void ControllerFramesDriveInputAndGameFramesReachController()
		{
			using (var rig = new Rig())
			{
				rig.StartDevice();
				Assert.True(Until(() => rig.Connected != null));
				Assert.Equal(rig.Device.PortPath, rig.Connected);

				// The arguments are left x, left y, right x, right y, scaled by 1/100: 50 gives
				// 0.5, 10 gives 0.1 and -100 gives -1, while -9 falls in the dead zone and reads
				// 0.
				rig.Device.Write(Device.JoystickFrame(50, -9, 10, -100));
				Assert.True(Until(() => Left.x != 0));
				Assert.Equal(new[] { 0.5f, 0f, 0.1f, -1f }, new[] { Left.x, Left.y, Right.x, Right.y }.Select(v => (float)Math.Round(v, 3)));

				rig.Device.Write(Device.ButtonFrame("A", "down"));
				// isTriggerDown holds only on the frame the press arrives. One more frame with no
				// data clears it, while isTrigger stays set until the "up" frame.
				Assert.True(Until(() => Left.isTrigger));
				Assert.True(Left.isTriggerDown);
				EngineLoop.Frame();
				Assert.False(Left.isTriggerDown);
				rig.Device.Write(Device.ButtonFrame("A", "up"));
				Assert.True(Until(() => !Left.isTrigger));
				Assert.True(Left.isTriggerUp);

				rig.Device.Write(Device.ButtonFrame("B", "down"));
				Assert.True(Until(() => Right.isTrigger));
				// Start maps to Right.isButton, and it stays held across a frame that brings no
				// new data.
				rig.Device.Write(Device.ButtonFrame("Start", "down"));
				Assert.True(Until(() => Right.isButton));
				EngineLoop.Frame();
				Assert.True(Right.isButton);
				rig.Device.Write(Device.ButtonFrame("Start", "up"));
				Assert.True(Until(() => !Right.isButton));

				// The connector sends pings without being asked, and the device logs each message
				// it receives as text.
				Assert.True(Until(() => rig.Device.Received.Contains("ping systemTime=0")));
				rig.Connector.SendControl(1, 2, 3, -4);
				// SendControl(1, 2, 3, -4) comes out as throttle 1, yaw 2, roll 3, pitch -4, so
				// the argument order is throttle, yaw, roll, pitch.
				Assert.True(Until(() => rig.Device.Received.Contains("control roll=3 pitch=-4 yaw=2 throttle=1")));
				// The device would log "bad crc" for any frame from the connector that it
				// rejected.
				Assert.DoesNotContain(rig.Device.Received, text => text.StartsWith("bad crc"));

				// Destroying only the component, not its GameObject, and running a frame closes
				// the port with the message "disabled".
				UnityEngine.Object.Destroy(rig.Connector);
				EngineLoop.Frame();
				Assert.Equal("disabled", rig.Closed);
			}
		}

		[Fact]
		public void FramesSplitAcrossReadsOrAfterNoiseAreRead()
		{
			using (var rig = new Rig())
			{
				rig.StartDevice();
				Assert.True(Until(() => rig.Connected != null));
				byte[] corrupt = Device.JoystickFrame(100, 100, 100, 100);
				// Inverting byte 6 spoils this frame. Its values of 100 must never reach the
				// controllers, which is why Left.x is still 0 below.
				corrupt[6] ^= 0xFF;
				byte[] frame = Device.JoystickFrame(-50, 0, 0, 20);
				// The connector's private buffer is read by reflection. After four noise bytes and
				// the spoiled frame, only the 9 bytes sent so far of the good frame should remain,
				// waiting for the rest.
				var buffer = GameHost.Get<List<byte>>(rig.Connector, "receiveBuffer");

				rig.Device.Write(new byte[] { 0x00, 0x0A, 0x13, 0x55 }.Concat(corrupt).Concat(frame.Take(9)).ToArray());
				Assert.True(Until(() => buffer.Count == 9));
				Assert.Equal(0f, Left.x);
				rig.Device.Write(frame.Skip(9).ToArray());
				Assert.True(Until(() => Left.x != 0));
				// -50 scales to -0.5 and 20 to 0.2. The buffer is empty once the whole frame has
				// been used.
				Assert.Equal(-0.5, Left.x, 3);
				Assert.Equal(0.2, Right.y, 3);
				Assert.Empty(buffer);
			}
		}

		[Fact]
		public void RaceConnectorClosesALostPortAndTheSearchFindsTheDeviceAgain()
		{
			using (var rig = new Rig(race: true))
			{
				rig.StartDevice();
				Assert.True(Until(() => rig.Connected != null));
				// Disposing the device takes the port away. The connector must report the close
				// and null its serialPort, and a new Device at the same path must then be found.
				rig.Device.Dispose();
				Assert.True(Until(() => rig.Closed != null));
				Assert.Null(GameHost.Get<SerialPort>(rig.Connector, "serialPort"));
				rig.Connected = null;
				rig.StartDevice();
				Assert.True(Until(() => rig.Connected != null));
				rig.Device.Write(Device.JoystickFrame(50, 0, 0, 0));
				Assert.True(Until(() => Left.x != 0));
			}
		}

		[Fact]
		public void PortRegisteredLaterIsFoundByTheSearch()
		{
			using (var rig = new Rig())
			{
				// One second of game time passes with no device, so no port may be open. The first
				// message only reaches the device once game time is at least 5 s.
				EngineLoop.Run(1f);
				Assert.Null(GameHost.Get<SerialPort>(rig.Connector, "serialPort"));
				rig.StartDevice();
				Assert.True(Until(() => rig.Device.Received.Length > 0));
				Assert.True(Time.time >= 5f);
			}
		}

		[Theory]
		[InlineData(true, 50, 0.5f)]
		[InlineData(true, 9, 0f)]
		[InlineData(true, -9, 0f)]
		[InlineData(true, -100, -1f)]
		[InlineData(false, 50, 0f)]
		public void StickScalesOutsideDeadZoneAndInputClearsWhileNotPlaying(bool playing, sbyte raw, float expected)
		{
			using (var rig = new Rig())
			{
				GlobalInstance.Instance.PlayGame = playing;
				// With playing true, a joystick frame leaves these flags set. With playing false,
				// ApplyData clears all three.
				Left.isTrigger = Right.isTrigger = Right.isButton = true;
				GameHost.Call(rig.Connector, "ApplyData", Device.JoystickFrame(raw, 0, 0, raw));
				Assert.Equal(expected, Left.x, 3);
				Assert.Equal(expected, Right.y, 3);
				Assert.Equal(playing, Left.isTrigger && Right.isTrigger && Right.isButton);
			}
		}

		[Theory]
		[InlineData("A", "down")]
		[InlineData("B", "down")]
		[InlineData("Start", "down")]
		[InlineData("Start", "press")]
		public void HeldButtonReleasesAfterHalfASecondOfFrames(string button, string buttonEvent)
		{
			using (var rig = new Rig())
			{
				// A maps to the left trigger, B to the right trigger and Start to the right
				// button. The "press" event holds like "down".
				Func<bool> held = () => button == "A" ? Left.isTrigger : button == "B" ? Right.isTrigger : Right.isButton;
				EngineLoop.Frame();
				GameHost.Call(rig.Connector, "ApplyData", Device.ButtonFrame(button, buttonEvent));
				// Each frame that brings data counts its time off the hold: 25 frames hold, 35 release.
				for (int i = 0; i < 35; i++)
				{
					if (i == 25)
						Assert.True(held());
					EngineLoop.Frame();
					GameHost.Call(rig.Connector, "ApplyData", Device.JoystickFrame(0, 0, 0, 0));
				}
				Assert.False(held());
			}
		}

		[Theory]
		[InlineData("Ping", new byte[] { 1, 2, 3, 4 })]
		[InlineData("Ack", new byte[] { 1, 2, 3, 4, 0x40, 5, 6 })]
		[InlineData("Attitude", new byte[] { 1, 2, 3, 4, 5, 0xFF })]
		[InlineData("Command", new byte[] { 0x24, 7 })]
		[InlineData("Request", new byte[] { 0x71 })]
		[InlineData("State", new byte[] { 1, 2, 3, 4, 1, 2, 90 })]
		[InlineData("IrMessage", new byte[] { 1, 2, 3, 4 })]
		[InlineData("Imu", new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 })]
		[InlineData("JoystickController", new byte[] { 50, 0xF7, 1, 0, 0, 10, 0x9C, 2, 0, 0 })]
		[InlineData("ControllerButton", new byte[] { 3, 0, 1 })]
		[InlineData("MotorSingle", new byte[] { 1, 0, 0x34, 0x12 })]
		[InlineData("DroneFighterMotor", new byte[] { 0, 1, 2, 0, 3, 4, 0, 5, 6, 0, 7, 8 })]
		[InlineData("ControllerBuzzer", new byte[] { 0, 1, 2, 3, 4 })]
		[InlineData("ControllerVibrator", new byte[] { 0, 1, 2, 3, 4, 5, 6 })]
		[InlineData("Control.Quad8", new byte[] { 1, 2, 0xFD, 4 })]
		[InlineData("Control.Double8", new byte[] { 0x80, 0x7F })]
		[InlineData("Count.Drive", new byte[] { 1, 2, 3, 4, 5, 6 })]
		[InlineData("Count.Flight", new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 })]
		[InlineData("Light.Manual", new byte[] { 0x0F, 200 })]
		public void MessageParsesWhatItWritesAndRejectsOtherSizes(string type, byte[] bytes)
		{
			// parse is found by type name in the assembly that holds Header, and it is invoked as
			// a static method.
			var parse = typeof(Header).Assembly.GetType("SerialCommunication.Protocol." + type).GetMethod("parse");
			var message = (ISerializable)parse.Invoke(null, new object[] { bytes });
			// Parsing and then writing must give back the same bytes. A buffer one byte longer
			// makes parse return null, so each type accepts only its exact size.
			Assert.Equal(bytes, message.ToArray());
			Assert.Equal(bytes.Length, message.getSize());
			Assert.Null(parse.Invoke(null, new object[] { new byte[bytes.Length + 1] }));
		}

		[Fact]
		public void HeaderQuad8AndPingKeepTheWireLayout()
		{
			var header = new Header(new byte[] { 0x10, 4, 0x16, 0x10 });
			// The four header bytes map in order to dataType, length, from and to.
			Assert.Equal(new object[] { DataType.Control, (byte)4, DeviceType.ByScratch, DeviceType.DroneFighter }, new object[] { header.dataType, header.length, header.from, header.to });
			Assert.Equal(new byte[] { 0x10, 4, 0x16, 0x10 }, header.ToArray());
			// A 3-byte array still builds a header, and its length reads as 0.
			Assert.Equal((byte)0, new Header(new byte[3]).length);
			var quad = new SerialCommunication.Protocol.Control.Quad8 { roll = 1, pitch = 2, yaw = -3, throttle = 4 };
			// yaw -3 is written as the signed byte 0xFD.
			Assert.Equal(new byte[] { 1, 2, 0xFD, 4 }, quad.ToArray());
			// systemTime is written low byte first: 0x12345678 becomes 78 56 34 12.
			Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, new Ping { systemTime = 0x12345678 }.ToArray());
		}

		[Fact]
		public void StringConverterWritesHex()
		{
			Assert.Equal("0A 55 FF", StringConverter.toHexString(new byte[] { 0x0A, 0x55, 0xFF }));
			Assert.Equal("", StringConverter.toHexString(new byte[0]));
			// A ushort is also written low byte first, while toAddressString reverses the byte
			// order and joins the bytes with colons.
			Assert.Equal("34 12", StringConverter.toHexString((ushort)0x1234));
			Assert.Equal("FF:55:0A", StringConverter.toAddressString(new byte[] { 0x0A, 0x55, 0xFF }));
		}
	}
}
