/*
 * Shows the built-in skins of the bus stored under "bus". Start builds a hard-coded skin list for
 * that bus, restores the last index and loads the preview from Resources under
 * onibus/<bus>/skins/. Saving stores the skin name, sets usarSkinEmbutida to 1 and opens the map
 * scene; Escape returns to the bus screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

using System.Text;

using  UnityEngine.UI;


public class cenaEscolhaSkin : MonoBehaviour {
	
	string nomeDoBus;
	string pastaDaSkin;
	
	public Dropdown listaEscolhaSkin;
	
	public Text textoNomeSkin;
	string nomeArquivoSkin;
	string caminhoArquivoSkin;
	
	public RawImage imgSkin;



	public string pastaDaSkinNoAparelho;
	public Text txtPastaSkinAparelho;

	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			SceneManager.LoadScene("LOAD1_cenaEscolhaOnibus");
			return;
		}
		
		if (Input.GetKeyUp(KeyCode.LeftArrow)) {
			SetasVoltarAvancar(-1);
			return;
		}
		
		if (Input.GetKeyUp(KeyCode.RightArrow)) {
			SetasVoltarAvancar(1);
			return;
		}

		if (Input.GetKeyUp(KeyCode.Return)) {
			SalvaSkinEVaiProMapa();
		}
	}


	void Start () {
		nomeDoBus = CyveviaPrefs.GetString("bus", "pbc");
		// "pbc" is used when no bus is stored. The trailing slash is needed because the skin name
		// is appended directly.
		pastaDaSkin = "onibus/" + nomeDoBus + "/skins/";
		
		// Unlike the path in cenaEscolhaSkinPasta, this one has no trailing slash. Here it is only
		// put in a label that is then disabled.
		pastaDaSkinNoAparelho = Application.persistentDataPath + "/skins/" + nomeDoBus;
		try
		{
			txtPastaSkinAparelho.text = pastaDaSkinNoAparelho;
			txtPastaSkinAparelho.enabled = false;

		} catch {}

		List<string> skinsDaLista = new List<string>();
		
		// Only the four road buses have entries; any other bus, including the default pbc, gets an
		// empty list.
		switch(nomeDoBus)
		{
			case "ID770":
				
				skinsDaLista.Add("Branco");
				skinsDaLista.Add("Asas");
				skinsDaLista.Add("b_listra");
				skinsDaLista.Add("Br");
				skinsDaLista.Add("Cam");
				skinsDaLista.Add("Cs");
				skinsDaLista.Add("gar");
				skinsDaLista.Add("Green_ye");
				skinsDaLista.Add("gua");
				skinsDaLista.Add("ideale-base024");
				skinsDaLista.Add("ideale-base064");
				skinsDaLista.Add("itap");
				skinsDaLista.Add("Lar_verd");
				skinsDaLista.Add("PM");
				skinsDaLista.Add("Sampa");
				skinsDaLista.Add("sj_i");
				skinsDaLista.Add("til");
				skinsDaLista.Add("VP");
				skinsDaLista.Add("White_ora");
				break;

			case "PAR1200":

				skinsDaLista.Add("Branco");
				skinsDaLista.Add("ada");
				skinsDaLista.Add("Asas");
				skinsDaLista.Add("atlantic");
				skinsDaLista.Add("b_listra");
				skinsDaLista.Add("Br");
				skinsDaLista.Add("Cam");
				skinsDaLista.Add("cax");
				skinsDaLista.Add("Com");
				skinsDaLista.Add("Conf");
				skinsDaLista.Add("Cs");
				skinsDaLista.Add("Green_ye");
				skinsDaLista.Add("itap");
				skinsDaLista.Add("Lar_verd");
				skinsDaLista.Add("Lit_ap");
				skinsDaLista.Add("Lit_old");
				skinsDaLista.Add("Lito");
				skinsDaLista.Add("NH");
				skinsDaLista.Add("Paradiso Base702");
				skinsDaLista.Add("paradiso_base751");
				skinsDaLista.Add("PEN");
				skinsDaLista.Add("PM_N");
				skinsDaLista.Add("PM_old");
				skinsDaLista.Add("PMA");
				skinsDaLista.Add("RB");
				skinsDaLista.Add("Sam");
				skinsDaLista.Add("Sampa");
				skinsDaLista.Add("sj_p");
				skinsDaLista.Add("STAC");
				skinsDaLista.Add("TIL");
				skinsDaLista.Add("TL");
				skinsDaLista.Add("TU");
				skinsDaLista.Add("UNI");
				skinsDaLista.Add("VP");
				skinsDaLista.Add("White_ora");
				skinsDaLista.Add("Ye");
				break;

			case "visstaLO":

				skinsDaLista.Add("Branco");
				skinsDaLista.Add("lit_old");
				skinsDaLista.Add("pm_new");
				skinsDaLista.Add("ut");

				skinsDaLista.Add("Cda");
				skinsDaLista.Add("AB");
				skinsDaLista.Add("lt_new");
				skinsDaLista.Add("PA");
				skinsDaLista.Add("PG");
				skinsDaLista.Add("SAL");

				skinsDaLista.Add("AND");
				skinsDaLista.Add("BRE");
				skinsDaLista.Add("MAR");
				skinsDaLista.Add("PEN");
				skinsDaLista.Add("VJ");
				break;

			case "visstaHI":

				skinsDaLista.Add("Branco");
				break;
		}
		
		// Clearing first drops any options set in the scene, so only this list shows.
		listaEscolhaSkin.ClearOptions();
		listaEscolhaSkin.AddOptions(skinsDaLista);

		try {
			// One saved index serves every bus, so it selects by position in this bus's list.
			listaEscolhaSkin.value = CyveviaPrefs.GetInt("listaSkinItem", 0);
		} catch {}
		listaSkinsTrocouAtualizaVisualizacao();
	}

	void OnDestroy()
	{
		try {
			CyveviaPrefs.SetInt("listaSkinItem", listaEscolhaSkin.value);
		} catch {}
	}
	
	public void listaSkinsTrocouAtualizaVisualizacao()
	{
		nomeArquivoSkin = textoNomeSkin.text;
		
		caminhoArquivoSkin = pastaDaSkin + nomeArquivoSkin;
		
		try
		{
			// A missing asset gives null and an empty preview.
			imgSkin.texture = Resources.Load(caminhoArquivoSkin) as Texture;
		} catch
		{
			imgSkin.texture = null;
		}
		
		System.GC.Collect ();
		Resources.UnloadUnusedAssets();
	}
		
	public void SetasVoltarAvancar(int indice)
	{
		try
		{
			// Wrap-around stepping. With 4 options, value 3 and +1 gives 0, and value 0 and -1
			// gives 3.
			if (listaEscolhaSkin.value == (listaEscolhaSkin.options.Count -1) && (indice > 0))
			{
				listaEscolhaSkin.value = 0;
			}
			else if (listaEscolhaSkin.value == 0 && (indice < 0))
			{
				listaEscolhaSkin.value = listaEscolhaSkin.options.Count - 1;
			} else {
				listaEscolhaSkin.value = listaEscolhaSkin.value + indice;
			}
		} catch
		{
			listaEscolhaSkin.value = 0;
		}
	}

	public void SalvaSkinEVaiProMapa()
	{
		nomeArquivoSkin = textoNomeSkin.text;
		// Setting usarSkinEmbutida to 1 makes the bus screen open this scene next time. An empty
		// caption leaves both keys unchanged.
		if (nomeArquivoSkin != "")
		{
			CyveviaPrefs.SetString("skin", nomeArquivoSkin);
			CyveviaPrefs.SetInt("usarSkinEmbutida", 1);
		}

		CyveviaPrefs.Save ();

		SceneManager.LoadScene("LOAD3_cenaEscolhaMapa");
	}


	public void clicouCenaSkinDaPasta()
	{
		// Switches screens without saving a choice.
		SceneManager.LoadScene("LOAD2_cenaEscolhaSkinPasta");
	}
}
