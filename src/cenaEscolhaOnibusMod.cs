/*
 * Lists the mod bus .ini files in ProtonPaths.pastaModsBuses, creating the folder if it is
 * missing, and lets the user pick one with the dropdown, the arrows or Enter. Saving stores the
 * chosen file name, sets usarModBus to 1 and opens the mod skin scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using  UnityEngine.UI;

using System.Collections.Generic;
using System.IO;


public class cenaEscolhaOnibusMod : MonoBehaviour {
	public static Texture2D load_s01_texture;

	string pastaDosMods;
	
	public Dropdown listaEscolhaBus;
	
	public Text textoNomeBus;
	string caminhoCompletoDoMod;
	string nomeDoMod; 

	public RawImage imgVisualizacao;

	public Toggle usarCambioManual;
	public Toggle usarEmbreagem;
	public Toggle carregarConsoleDebug;
	
	public Text txtPasta;
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			SceneManager.LoadScene(0);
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
			SalvaBusModEVaiPraSkin ();
		}
	}

	public void clicouAtualizaListaDaPasta()
	{
		// The options are cleared first, so a refresh replaces the list instead of appending to
		// it.
		listaEscolhaBus.ClearOptions();
		AddBusDaPastaNaLista();
		listaTrocouAtualizaVisualizacao();
	}

	public void clicouAjuda()
	{
		if (MEPCONTROL.ehRodoviario)
		{
			Application.OpenURL(ProtonConstantes.urlSiteModsR);
		} else {
			Application.OpenURL(ProtonConstantes.urlSiteModsU);
		}
	}
	
	public void AddBusDaPastaNaLista()
	{
		try {
			List<string> busDaPastaNaLista = new List<string>();
			DirectoryInfo dir = new DirectoryInfo(pastaDosMods);
			//SOMENTE ARQUIVOS .INI
			FileInfo[] arquivosIni = dir.GetFiles("*.ini");
			
			if (arquivosIni.Length > 0)
			{
				foreach (FileInfo arquivo in arquivosIni)
				{
					busDaPastaNaLista.Add(arquivo.Name);
				}
			}
			
			listaEscolhaBus.AddOptions(busDaPastaNaLista);
		} catch {}
	}

	void Awake()
	{
		usarCambioManual.isOn = (CyveviaPrefs.GetInt("usarCambioManual" , 0) == 1);
		usarEmbreagem.isOn = (CyveviaPrefs.GetInt("usarEmbreagem" , 0) == 1);
		carregarConsoleDebug.isOn = (CyveviaPrefs.GetInt("carregarConsoleDebug" , 0) == 1);

		// As on the built-in bus screen, the clutch toggle is forced off and hidden, so saving
		// always writes 0.
		usarEmbreagem.isOn = false;
		usarEmbreagem.gameObject.SetActive(false);

		pastaDosMods = ProtonPaths.pastaModsBuses;
		
		try {
			txtPasta.text = pastaDosMods;
		} catch {}

		try {
			// A failure here is ignored; the listing that follows then finds nothing and the list
			// stays empty.
			if ( !Directory.Exists(pastaDosMods) ) { 
				Directory.CreateDirectory(pastaDosMods);
			}
		} catch {}

		
		clicouAtualizaListaDaPasta();
	}
	
	void OnDestroy () {
		load_s01_texture = null;
	}
	
	void puxaImgVisualizacao()
	{
	}
	
	public void listaTrocouAtualizaVisualizacao()
	{
		nomeDoMod = textoNomeBus.text;
		// Folder and name are joined with no separator, so pastaDosMods must already end with one
		// for this path to point inside the folder.
		caminhoCompletoDoMod = pastaDosMods + nomeDoMod;
		
		puxaImgVisualizacao();
		
		System.GC.Collect ();
		Resources.UnloadUnusedAssets();
	}

	public void SetasVoltarAvancar(int indice)
	{
		try
		{
			// Same wrap-around as the built-in bus screen: stepping past the last option goes to
			// 0, and stepping back from 0 goes to the last.
			if (listaEscolhaBus.value == (listaEscolhaBus.options.Count -1) && (indice > 0))
			{
				listaEscolhaBus.value = 0;
			}
			else if (listaEscolhaBus.value == 0 && (indice < 0))
			{
				listaEscolhaBus.value = listaEscolhaBus.options.Count - 1;
			} else {
				listaEscolhaBus.value = listaEscolhaBus.value + indice;
			}
		} catch
		{
			listaEscolhaBus.value = 0;
		}
	}


	public void SalvaBusModEVaiPraSkin()
	{
		CyveviaPrefs.SetInt("loadSaveGame", 0);		//cena escolha linha
		Debug.Log (nomeDoMod);
		
		nomeDoMod = textoNomeBus.text;
		// With an empty caption, as with an empty folder, neither key is written and usarModBus
		// keeps its earlier value.
		if (nomeDoMod != "")
		{
			CyveviaPrefs.SetString("onibusDaPasta", nomeDoMod);
			CyveviaPrefs.SetInt("usarModBus", 1);
		}

		if (usarCambioManual.isOn)
		{
			CyveviaPrefs.SetInt("usarCambioManual", 1);
		} else {
			CyveviaPrefs.SetInt("usarCambioManual", 0);
		}
		
		if (usarEmbreagem.isOn)
		{
			CyveviaPrefs.SetInt("usarEmbreagem", 1);
		} else {
			CyveviaPrefs.SetInt("usarEmbreagem", 0);
		}

		if (carregarConsoleDebug.isOn)
		{
			CyveviaPrefs.SetInt("carregarConsoleDebug", 1);
		} else {
			CyveviaPrefs.SetInt("carregarConsoleDebug", 0);
		}

		CyveviaPrefs.Save ();

		SceneManager.LoadScene("LOAD2_cenaEscolhaSkinMod");
	}
}
