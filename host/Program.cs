// The start: plays Unity's part for the game's scripts. It loads the first scene, runs frames and
// answers the typed commands of README.md from standard input.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Loader loader = new Loader(Console.Out);
			loader.Boot();
			// A second of frames, so the title is up when the first command is read.
			UnityEngine.Engine.Run(1f);
			string line;
			// The program ends with the game: on "quit", at the end of the input, or when the game quits.
			while (!UnityEngine.Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
			{
				if (!loader.Execute(line))
					break;
			}
			loader.End();
			return 0;
		}
	}
}
