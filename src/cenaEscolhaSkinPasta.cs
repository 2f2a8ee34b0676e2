/*
 * Picks a skin image from the device folder persistentDataPath/skins/<bus>/ and can import new
 * images from the gallery. Awake creates the folder and lists its images. Start loads the bus
 * scene additively and parks the bus at localDoBusaoDemonstracao as a display model. Each preview
 * reads the chosen file into the shared static texture and applies it to that model once it
 * exists. Saving stores the file name, sets usarSkinEmbutida to 0 and opens the map scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

using System.Collections.Generic;
using System.IO;
using System.Text;
using  UnityEngine.UI;


public class cenaEscolhaSkinPasta : MonoBehaviour {
	/// <summary>
	/// Holds the current preview texture. It is replaced on every preview and set to null in
	/// OnDestroy.
	/// </summary>
	public static Texture2D load_s01_texture;
	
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

	public void clicouPegarDaGaleria()
	{
		scriptGaleria.tipoGaleriaPegarImagem = 0;
		scriptGaleria.objComScriptPasta = this;
		scriptGaleria.OnClickOpenGalleryCamera(false);
	}

	public void clicouAtualizaSkinsDaPasta()
	{
		listaEscolhaSkin.ClearOptions();
		AddSkinsDaPastaNaLista();
		listaSkinsTrocouAtualizaVisualizacao();
	}

	public void clicouAjuda()
	{
		Application.OpenURL("http://blog.studio-alpha.example/2017/03/bus-repaints.html");

	}
	
	public void AddSkinsDaPastaNaLista()
	{
		try {
			List<string> skinsDaPastaNaLista = new List<string>();
			DirectoryInfo dir = new DirectoryInfo(pastaDaSkinNoAparelho);
			// JPEG files are listed before PNG files, and names keep their extension, which the
			// preview and the save step need to find the file.
			FileInfo[] arquivosJpg = dir.GetFiles("*.jpg");

			if (arquivosJpg.Length > 0)
			{
				foreach (FileInfo arquivo in arquivosJpg)
				{
					skinsDaPastaNaLista.Add(arquivo.Name);
				}
			}
			
			//tipos de arquivos .png
			FileInfo[] arquivosPng = dir.GetFiles("*.png");
			if (arquivosPng.Length > 0)
			{
				foreach (FileInfo arquivo in arquivosPng)
				{
					skinsDaPastaNaLista.Add(arquivo.Name);
				}
			}
			
			listaEscolhaSkin.AddOptions(skinsDaPastaNaLista);
		} catch {}
	}
	
	void Start () {
		StartCoroutine(CarregaBusAgora());
	}

	void Awake()
	{
		nomeDoBus = CyveviaPrefs.GetString("bus", "pbc");
		pastaDaSkin = "onibus/" + nomeDoBus + "/skins/";
		
		// The trailing slash is needed because file names are appended directly to this path.
		pastaDaSkinNoAparelho = Application.persistentDataPath + "/skins/" + nomeDoBus + "/";
		try
		{
			txtPastaSkinAparelho.text = pastaDaSkinNoAparelho;
		} catch {}
		
		try {
			if ( !Directory.Exists(pastaDaSkinNoAparelho) ) { 
				Directory.CreateDirectory(pastaDaSkinNoAparelho);
			}
		} catch {}

		
		// Awake runs before Start, so this first preview finds no demo bus yet. Until the next
		// selection, only the flat image shows the skin.
		clicouAtualizaSkinsDaPasta();
	}

	void OnDestroy () {
		load_s01_texture = null;
	}
	
	void puxaSkinDoArquivo()
	{
		try
		{
			byte[] tempFileBytes = File.ReadAllBytes(caminhoArquivoSkin);
			load_s01_texture = null;
			// LoadImage resizes the 1x1 placeholder to the image's size. A failed file read leaves
			// the preview empty.
			load_s01_texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
			load_s01_texture.LoadImage(tempFileBytes);
			imgSkin.texture = load_s01_texture;
			// Applies the skin only once CarregaBusAgora has found the bus.
			if (busJogavel) busJogavel.GetComponent<carregaSkin>().AlteraSkinDemonstracao(load_s01_texture);
		} catch
		{
			imgSkin.texture = null;
		}
	}
	
	public void clicouPuxaSkinDaGaleria()
	{
	}

	public void escolheuImagemDaGaleria(string filePath)
	{
		Debug.Log("Escolheu o arquivo " + filePath);

		try
		{
			// The copy is named by the current time to the second and is always stored as PNG,
			// whatever the source format.
			string nomeDoArqNovo = System.DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".png";
			string caminhoArqNovo = pastaDaSkinNoAparelho + nomeDoArqNovo;
			
			byte[] fileData = File.ReadAllBytes(filePath);
			Texture2D tex = new Texture2D(2 , 2);
			// A file that LoadImage cannot decode is not imported.
			if (!tex.LoadImage(fileData)) return;
			
			File.WriteAllBytes(caminhoArqNovo , tex.EncodeToPNG());
			
			clicouAtualizaSkinsDaPasta();
			// Selecting the new file in the list and by caption text before refreshing the preview
			// shows the imported image, and the arrows step on from it.
			listaEscolhaSkin.SetValueWithoutNotify(listaEscolhaSkin.options.FindIndex(o => o.text == nomeDoArqNovo));
			textoNomeSkin.text = nomeDoArqNovo;
			listaSkinsTrocouAtualizaVisualizacao();
		} catch {}
		
	}
	
	public void listaSkinsTrocouAtualizaVisualizacao()
	{
		nomeArquivoSkin = textoNomeSkin.text;
		caminhoArquivoSkin = pastaDaSkinNoAparelho + nomeArquivoSkin;
		
		puxaSkinDoArquivo();
		
		System.GC.Collect ();
		Resources.UnloadUnusedAssets();
	}
		
	public void SetasVoltarAvancar(int indice)
	{
		try
		{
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
		if (nomeArquivoSkin != "")
		{
			// Stores the file name with its extension. Setting usarSkinEmbutida to 0 makes the bus
			// screen open this scene next time.
			CyveviaPrefs.SetString("skinDaPasta", nomeArquivoSkin);
			CyveviaPrefs.SetInt("usarSkinEmbutida", 0);
		}
		
		CyveviaPrefs.Save ();

		SceneManager.LoadScene("LOAD3_cenaEscolhaMapa");
	}

	public void clicouCenaSkinEmbutida()
	{
		SceneManager.LoadScene("LOAD2_cenaEscolhaSkin");
	}

	string strBusPraCarregar;
	GameObject busJogavel;

	public Transform localDoBusaoDemonstracao;

	IEnumerator CarregaBusAgora()
	{
		strBusPraCarregar = CyveviaPrefs.GetString("bus", "pbc");

		// Loads the scene named after the bus on top of this one and waits for it. Find only
		// succeeds if the bus object carries the same name as its scene.
		AsyncOperation asyncOp = SceneManager.LoadSceneAsync(strBusPraCarregar, LoadSceneMode.Additive);
		yield return asyncOp;
		
		busJogavel = GameObject.Find(strBusPraCarregar);
		
		try
		{
			// The inner try lets the positioning below run even if a removal throws. Removing the
			// Rigidbody keeps physics from moving the parked model.
			try
			{
				Destroy(GameObject.Find("meshF1"));
				Destroy(busJogavel.GetComponent<EVP.VehicleAudioCyvevia>());
				Destroy(busJogavel.GetComponent<Cyvevia.CYVEVIAControlesBus>());
				Destroy(busJogavel.GetComponent<CYVEVIACtrlPortasPeds>());
				
				Destroy(busJogavel.GetComponent<EVP.VehicleController>());
				Destroy(busJogavel.GetComponent<EVP.VehicleStandardInputCyvevia>());
				Destroy(busJogavel.GetComponent<Rigidbody>());
			} catch {}
			
			if (busJogavel)
			{
				// The bus takes the holder's position and rotation, and rodaBusDemo is added to
				// the holder rather than to the bus.
				busJogavel.transform.SetParent(localDoBusaoDemonstracao);	
				
				busJogavel.transform.position = localDoBusaoDemonstracao.position;
				busJogavel.transform.rotation = localDoBusaoDemonstracao.rotation;

				localDoBusaoDemonstracao.gameObject.AddComponent<rodaBusDemo>();
			}
		} catch {}
		yield return null;
		
	}
	
	public OpenGalleryPlugin scriptGaleria;
}
