using System;
using System.IO;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Host;
using Packet;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Boots the game through the host's loader with a fresh save folder per test class,
	// then drives it with the host's typed commands.
	public abstract class GameTest : IDisposable
	{
		protected readonly StringWriter Output = new StringWriter();
		protected readonly Loader Host;
		readonly string m_DataDir;

		protected GameTest()
		{
			// The Guid gives each test its own folder, as xUnit makes one instance per test.
			m_DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + GetType().Name + "-" + Guid.NewGuid().ToString("N"));
			// Set before the boot, so the game starts on this folder.
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_DataDir);
			Engine.Reset();
			Host = new Loader(Output);
			Host.Boot();
		}

		// Runs host commands, one a line.
		protected void Type(params string[] commands)
		{
			foreach (string command in commands)
				Host.Execute(command);
		}

		// Runs frames until the condition holds or the game time runs out.
		protected bool RunUntil(Func<bool> condition, float seconds = 30f)
		{
			// 30 frames a second: the default 30 seconds allow 900 frames. A condition already
			// true costs no frame.
			for (int frame = 0; frame < seconds * 30; frame++)
			{
				if (condition())
					return true;
				Engine.Frame();
			}
			// Checked once more after the last frame.
			return condition();
		}

		protected static T Find<T>() where T : Component
		{
			// Inactive objects count too; null when no such component exists.
			return Engine.RootObjects.SelectMany(root => root.GetComponentsInChildren<T>(true)).FirstOrDefault();
		}

		// Starts the game again on the same save folder and waits at the title.
		protected void Restart()
		{
			Engine.Reset();
			new Loader(Output).Boot();
			Type("wait 2");
		}

		protected static LobbyStage Lobby => StageManager.Instance.m_LobbyStage;

		// The title's Start button logs the player in; the lobby's main menu is reached.
		protected void EnterLobby()
		{
			Type("call UITitlePanel.StartEvent");
			Assert.True(RunUntil(() => Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu));
		}

		// The server makes a new player's profile, as the first login does.
		protected static UserLoginRes NewPlayer()
		{
			return Ask<UserLoginRes>(PacketType.UserLogin, new UserLogin { user_access_token = "", user_access_id = "", user_sns_nickname = "" });
		}

		// Marks the tutorial done on the server's copy of the player's profile.
		protected static void SkipTutorial()
		{
			UserData saved = StorageService.Instance.LoadRemoteData();
			saved.tutorial_progress = (int)TutorialProgress.TutorialProgressComplete;
			StorageService.Instance.SaveRemoteData(saved);
		}

		// Frames a request as SocketNetManager does, then reads its answer.
		protected static T Ask<T>(PacketType type, object request)
		{
			byte[] id = BitConverter.GetBytes((int)type);
			// BitConverter gives little-endian bytes; reversing them gives the high-byte-first
			// order Reply reads.
			Array.Reverse(id);
			byte[] data = id.Concat(ProtoLoader.serializeProtoObject(request)).ToArray();
			// The size counts the 4-byte type and the body, not its own 2 bytes: a 10-byte body
			// gives 14.
			byte[] size = BitConverter.GetBytes((short)data.Length);
			Array.Reverse(size);
			VirtualServer.Instance.ReceivePacket(size.Concat(data).ToArray());
			return Reply<T>();
		}

		// Reads the next packet the server sent, as TeldatiaAPIDecode.SetupPacket does.
		protected static T Reply<T>()
		{
			byte[] reply = SocketNetManager.Instance.m_PacketByteQueue.Dequeue();
			// The first two bytes, high first, hold the length of the rest.
			Assert.Equal(reply.Length - 2, (reply[0] << 8) | reply[1]);
			// Bytes 2 to 5 hold the packet type, which must be named as T.
			Assert.Equal(typeof(T).Name, ((PacketType)((reply[2] << 24) | (reply[3] << 16) | (reply[4] << 8) | reply[5])).ToString());
			return ProtoLoader.deserializeProtoObject<T>(reply.Skip(6).ToArray());
		}

		public void Dispose()
		{
			Engine.Reset();
			// A missing folder throws DirectoryNotFoundException, an IOException, and is ignored
			// like a busy one.
			try { Directory.Delete(m_DataDir, true); } catch (IOException) { }
		}
	}
}
