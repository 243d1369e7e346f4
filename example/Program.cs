// The example: does the editor's and the engine's part for the game's scripts. It builds the
// levels in code, loads level 0 and plays the frames from commands typed on standard input.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			Options options = new Options ();
			for (int i = 0; i < args.Length; i++) {
				switch (args [i]) {
				case "--crocodile":
					options.Crocodile = true;
					break;
				case "--crosslink":
					options.Crosslink = args [++i];
					break;
				case "--save":
					options.Save = args [++i];
					break;
				default:
					Console.Error.WriteLine ("usage: [--crocodile] [--crosslink URL] [--save DIR]");
					return 2;
				}
			}
			Host.Start (options);
			string line;
			while ((line = Console.ReadLine ()) != null)
				if (!Host.Command (line, Console.Out))
					break;
			return 0;
		}
	}
}
