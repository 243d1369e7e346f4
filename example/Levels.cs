// The four levels, built in code as the editor's scenes would hold them. Level 3 is put
// together from parts (Level3*.cs), each laying out what its scripts look up.
using UnityEngine;

namespace Example
{
	public static partial class Levels
	{
		public static void Register ()
		{
			Engine.RegisterLevel (0, BuildLoader);
			Engine.RegisterLevel (1, BuildMenu);
			Engine.RegisterLevel (2, BuildHowToPlay);
			Engine.RegisterLevel (3, BuildGame);
		}

		static void BuildGame ()
		{
			BuildPlayerAndHud ();
			BuildVehicles ();
			BuildMissionsAndWorld ();
			if (Host.Options.Crocodile)
				BuildCrocodile ();
		}
	}
}
