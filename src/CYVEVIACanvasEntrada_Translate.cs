using UnityEngine;

public class CYVEVIACanvasEntrada_Translate : MonoBehaviour
{
	/// <summary>
	/// The game's language code, such as "en-US" or "pt-BR".
	/// </summary>
	public static string linguagemDoJogo = "en-US";
}
