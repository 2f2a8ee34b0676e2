using UnityEngine;

public class ProtonPaths
{
	/// <summary>
	/// Ends in a separator, since the mod screen appends file names to it directly.
	/// </summary>
	public static string pastaModsBuses
	{
		get { return Application.persistentDataPath + "/mods/buses/"; }
	}
}
