using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Stores;

/// <summary>
/// Addresses and calls shared by the screens: the saved map, the support screen, the store and the
/// ban check.
/// </summary>
public class ProtonConstantes
{
	public const string urlSiteModsR = "http://blog.bussim.example/mods-rodoviario.html";
	public const string urlSiteModsU = "http://blog.bussim.example/mods-urbano.html";
	public const string faceRodoviario = "https://social.bussim.example/rodoviario";
	public const string faceUrbano = "https://social.bussim.example/urbano";
	public const string youtubeRodoviario = "https://video.bussim.example/rodoviario";
	public const string youtubeUrbano = "https://video.bussim.example/urbano";
	public const string siteAjudaRodoviario = "http://rodoviario.bussim.example/pc";
	public const string siteAjudaUrbano = "http://urbano.bussim.example/pc";
	public const string emailRodoviario = "rodoviario@bussim.example";
	public const string emailUrbano = "urbano@bussim.example";

	/// <summary>
	/// The store item that the support screen's donate action asks for.
	/// </summary>
	const string itemColaborador = "L3";

	public static void CarregaMapaAgora()
	{
		SceneManager.LoadScene(CyveviaPrefs.GetString("mapa", "Aricanduva"));
	}

	/// <summary>
	/// False opens the support screen; true asks the store to buy the supporter item.
	/// </summary>
	public static void clicouBotaoColaborar(bool comprarAgora)
	{
		if (comprarAgora)
		{
			Loja.Comprar(itemColaborador);
		}
		else
		{
			SceneManager.LoadScene("cenaComprasAntes1");
		}
	}

	public static bool usuarioCompleto()
	{
		return Loja.Comprado("L3");
	}

	public static bool usuarioEarlyAccessAndroid()
	{
		return Loja.Comprado("L2");
	}

	public static bool usuarioAnual()
	{
		return Loja.Comprado("A19");
	}

	public static bool usuarioSemAds()
	{
		return Loja.Comprado("L1");
	}

	public static bool podeUsarOnibusBloqueados()
	{
		return usuarioCompleto() || usuarioEarlyAccessAndroid();
	}

	/// <summary>
	/// A signed-in user whom the ban server lists ends the game.
	/// </summary>
	public static IEnumerator ChecaBan(string usuario)
	{
		if (usuario != "" && ServidorBan.EstaBanido(usuario))
		{
			Application.Quit();
		}
		yield break;
	}
}
