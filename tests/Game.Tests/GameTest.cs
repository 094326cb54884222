using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;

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
			m_DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + GetType().Name + "-" + Guid.NewGuid().ToString("N"));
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
			for (int frame = 0; frame < seconds * 30; frame++)
			{
				if (condition())
					return true;
				Engine.Frame();
			}
			return condition();
		}

		protected static T Find<T>() where T : Component
		{
			return Engine.RootObjects.SelectMany(root => root.GetComponentsInChildren<T>(true)).FirstOrDefault();
		}

		public void Dispose()
		{
			Engine.Reset();
			try { Directory.Delete(m_DataDir, true); } catch (IOException) { }
		}
	}
}
