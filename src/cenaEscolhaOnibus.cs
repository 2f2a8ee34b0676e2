/*
 * Builds the built-in bus picker. Awake fills the dropdown with a hard-coded bus list chosen by
 * the MEPCONTROL mode flags and sets each toggle from its stored CyveviaPrefs value. Start then
 * restores the last index and shows the preview. The dropdown caption text, not the index, is what
 * the preview, the artist link and the save step read as the bus name. Saving writes the bus and
 * the toggles, then opens one of two skin scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections.Generic;

using  UnityEngine.UI;


public class cenaEscolhaOnibus : MonoBehaviour {

	/// <summary>
	/// Its text is taken as the bus name, so it must match both the image name under imgsBus and
	/// the cases in ClicouPaginaArtista3D.
	/// </summary>
	public Text textoDaListaBus;
	public Dropdown listaEscolhaBus;

	public RawImage imgDoBus;

	/* toogles */
	public Toggle usarVersaoLite;
	public Toggle usarCambioManual;
	public Toggle usarEmbreagem;
	public Toggle usarPlacas;
	public Toggle usarCobrador;
	public Toggle iniciarLigado;
	public Toggle freioEstacionamento;
	
	//pradrao = 1 = ligado, 0 = desligado
	public GameObject[] avisosBusoesBloqueados;
	private string nomeDoBus; 

	void Awake()
	{
		List<string> busesDaLista = new List<string>();
		
		// Road mode offers only the four road buses. In urban mode the dev buses are added first
		// when enabled, so they head the list.
		if (MEPCONTROL.ehRodoviario)
		{
			busesDaLista.Add("ID770");
			busesDaLista.Add("PAR1200");
			busesDaLista.Add("visstaLO");
			busesDaLista.Add("visstaHI");
		}
		else
		{
			//urbano
			
			if (MEPCONTROL.usarOnibusDev)
			{
				busesDaLista.Add("Mi3UDA");
				busesDaLista.Add("MiBRTUDA");
				busesDaLista.Add("JPickup");
			}

			//SE LITE
			if (MEPCONTROL.ehVersaoLite)
			{
				busesDaLista.Add("pbc");
				busesDaLista.Add("t14");
			} else {
				busesDaLista.Add("pbc");
				busesDaLista.Add("vip2");		
				busesDaLista.Add("Mi2U11");
				busesDaLista.Add("t07");
				busesDaLista.Add("riob58");
				busesDaLista.Add("urplus");
				busesDaLista.Add("Mond08");
	
				busesDaLista.Add("t14");
				busesDaLista.Add("vip4");
				busesDaLista.Add("tgv");
				
				busesDaLista.Add("Mi2M");
				busesDaLista.Add("MiBRTS");
				busesDaLista.Add("vip14p");
				busesDaLista.Add("vip12p");
			}
		}

		listaEscolhaBus.AddOptions(busesDaLista);

		// A toggle is on when its stored value is 1; otimizarF1, iniciarLigado and
		// freioEstacionamento default to on, and the rest default to off.
		usarVersaoLite.isOn = (CyveviaPrefs.GetInt("otimizarF1", 1) == 1);
		usarCambioManual.isOn = (CyveviaPrefs.GetInt("usarCambioManual" , 0) == 1);
		usarEmbreagem.isOn = (CyveviaPrefs.GetInt("usarEmbreagem" , 0) == 1);
		usarCobrador.isOn = (CyveviaPrefs.GetInt("usarCobrador" , 0) == 1);
		usarPlacas.isOn = (CyveviaPrefs.GetInt("usarPlacas" , 0) == 1);
		iniciarLigado.isOn = (CyveviaPrefs.GetInt("iniciarLigado", 1) == 1);
		freioEstacionamento.isOn = (CyveviaPrefs.GetInt("freioEstacionamento", 1) == 1);

		// The stored clutch value is overridden here: the toggle is forced off and hidden, so
		// saving from this screen always writes usarEmbreagem as 0.
		usarEmbreagem.isOn = false;
		usarEmbreagem.gameObject.SetActive(false);

		// The locked-bus notices are hidden when locked buses are allowed or in the lite version;
		// otherwise they keep their scene state.
		if (ProtonConstantes.podeUsarOnibusBloqueados() || MEPCONTROL.ehVersaoLite)
		{
			foreach (GameObject aviso in avisosBusoesBloqueados)
			{
				aviso.SetActive(false);
			}
		}
	}

	public void botaoPatrocinar()
	{
		ProtonConstantes.clicouBotaoColaborar(false);
	}

	// Use this for initialization
	void Start ()
	{
		try {
			// Restores the index saved by OnDestroy. Because it is an index, it picks whatever bus
			// now sits at that position. It runs in Start so the options added in Awake already
			// exist.
			listaEscolhaBus.value = CyveviaPrefs.GetInt("listaOnibusItem", 0);
		} catch {}
		// Called directly so the preview and nomeDoBus are set on entry, without waiting for a
		// selection change.
		AtualizaImagemDoBus ();
	}

	public void ClicouPaginaArtista3D()
	{
		// Names with no case, including the road and dev buses, open nothing.
		switch(nomeDoBus)
		{
			case "pbc": 
			case "Mi2U11": 
				Application.OpenURL("https://studio-alpha.example/");
			break;
			
			case "riob58":
				Application.OpenURL("https://artist-beta.example/");
			break;
			
			case "t07":
			case "senmidi":
				Application.OpenURL("http://artist-gamma.example/");
			break;
			
			case "vip2":
			case "urplus":		
				Application.OpenURL("http://artist-delta.example/");
			break;

			case "Mond08":
			case "vip4":
			case "tgv":	
			case "Mi2M":	
				Application.OpenURL("https://studio-alpha.example/");
			break;

			case "t14":
				Application.OpenURL("http://artist-delta.example/");
			break;

			case "MiBRTS":		
				Application.OpenURL("http://artist-epsilon.example/");
			break;
			
			case "vip12p":
			case "vip14p":	
				Application.OpenURL("http://artist-delta.example/");
			break;
		}
	}

	public void SetasVoltarAvancar(int indice)
	{
		try
		{
			// Wrap-around stepping. With 5 options: value 4 and +1 gives 0, value 0 and -1 gives
			// 4, and value 2 and +1 gives 3. Any exception selects the first option.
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
	
	void Update () {
	
		// Each branch returns, so only one key acts per frame. Escape leaves without writing the
		// bus or toggles, though OnDestroy still stores the list index.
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
			SalvaOnibusEVaiPraSkin ();
		}
	}

	void OnDestroy()
	{
		try {
			CyveviaPrefs.SetInt("listaOnibusItem", listaEscolhaBus.value);
		} catch {}
	}

	public void AtualizaImagemDoBus() {
		nomeDoBus = textoDaListaBus.text;
		// Resources.Load gives null when nothing matches, so an unknown name leaves the preview
		// empty.
		string caminhoCompletoDoBus = "imgsBus/" + nomeDoBus;

		try
		{
			imgDoBus.texture = Resources.Load(caminhoCompletoDoBus) as Texture;
		} catch
		{
			imgDoBus.texture = null;
		}

		System.GC.Collect ();
		Resources.UnloadUnusedAssets();
	}


	public void SalvaOnibusEVaiPraSkin()
	{
		CyveviaPrefs.SetInt("loadSaveGame", 0);		//cena escolha linha
		CyveviaPrefs.SetInt("usarModBus", 0);		//cena escolha linha
		
		nomeDoBus = textoDaListaBus.text;
		// An empty caption keeps the bus stored earlier.
		if (nomeDoBus != "")
		{
			CyveviaPrefs.SetString("bus", nomeDoBus);
		}

		/* toggles */
		if (usarVersaoLite.isOn)
		{
			CyveviaPrefs.SetInt("otimizarF1", 1);
		} else {
			CyveviaPrefs.SetInt("otimizarF1", 0);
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
		
		if (usarCobrador.isOn)
		{
			CyveviaPrefs.SetInt("usarCobrador", 1);
		} else {
			CyveviaPrefs.SetInt("usarCobrador", 0);
		}
		
		if (usarPlacas.isOn)
		{
			CyveviaPrefs.SetInt("usarPlacas", 1);
		} else {
			CyveviaPrefs.SetInt("usarPlacas", 0);
		}

		if (iniciarLigado.isOn)
		{
			CyveviaPrefs.SetInt("iniciarLigado", 1);
		} else {
			CyveviaPrefs.SetInt("iniciarLigado", 0);
		}

		if (freioEstacionamento.isOn)
		{
			CyveviaPrefs.SetInt("freioEstacionamento", 1);
		} else {
			CyveviaPrefs.SetInt("freioEstacionamento", 0);
		}

		CyveviaPrefs.Save ();


		// usarSkinEmbutida is written by the skin scenes: 1 by cenaEscolhaSkin and 0 by
		// cenaEscolhaSkinPasta. The screen opened here therefore matches the kind of skin chosen
		// last, and the built-in one opens when no value is stored.
		if (CyveviaPrefs.GetInt("usarSkinEmbutida", 1) == 1)
		{
			SceneManager.LoadScene("LOAD2_cenaEscolhaSkin");
		} else {
			SceneManager.LoadScene("LOAD2_cenaEscolhaSkinPasta");
		}


	}
}
