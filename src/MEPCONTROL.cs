/// <summary>
/// Build flags (all false is the full urban build) and options that several screens read.
/// </summary>
public class MEPCONTROL
{
	public static bool ehVersaoLite = false;

	public static bool ehRodoviario = false;

	public static bool usarOnibusDev = false;

	public static bool mostrarSystemInfo = false;

	/// <summary>
	/// The "usarReflexos" setting that the graphics presets write.
	/// </summary>
	public static bool usarReflexos
	{
		get { return CyveviaPrefs.GetInt("usarReflexos", 0) == 1; }
	}
}
