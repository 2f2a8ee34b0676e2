/*
 * Runs the start-menu canvas. Awake registers the static instance, applies a first-launch preset
 * when it creates a marker file, reads the language and weather toggles from CyveviaPrefs, and
 * picks which start buttons show. Start then enables or disables the continue button, fills the
 * supporter label and loads a preload scene additively. Button handlers do one of three things:
 * set a Unity quality level and write a preset block of keys into CyveviaPrefs, save the toggles
 * through SalvaConfig, or switch scenes. SalvaConfig is where the stored maxFPS is turned into the
 * frame rate and physics step, and OnDestroy runs it again before clearing the instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xefier.Threading.Async;
using USCS;
using Security;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Rendering;
using Stores;
using XenStudio.UI;
using System;
using System.IO;
using UnityEngine.Events;

public class CYVEVIACanvasStart : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no start canvas is alive.
	/// </summary>
	public static CYVEVIACanvasStart instance;
	
	/// <summary>
	/// Static, so it counts Awake calls across every load of this menu in the process. Start sees 1
	/// on the first load and forces an immediate save only from the second load on.
	/// </summary>
	public static long qtdeRuns = 0;

	public GameObject grupoBotoesUIEntrada;
	
	/// <summary>
	/// Read once in Awake. When true, the small start button and the mods button show; when false,
	/// only the large start button shows.
	/// </summary>
	public bool liberarMods = true;

	public Image imgFundoEntrada;
	
	/// <summary>
	/// True only when the stored "idioma" is exactly "en-US", which is also the default. Any other
	/// language, es-ES included, gets the Portuguese dialog texts.
	/// </summary>
	bool ehEng = true;
	
	public Color corImgFundoNormal = Color.white;
	
	public Color corImgFundoMenuAberto = Color.white;
	
	/// <summary>
	/// Mirrors whether grupoBotoesUIEntrada is visible. Only MostraEscondeBotoes flips it, and it
	/// also decides the background color.
	/// </summary>
	private bool mostrarBotoesOpcoesEntrada = false;

	public static bool mostrarSystemInfo = false;

	public Toggle tgSystemInfo;
	
	/// <summary>
	/// The night and local-time toggles are kept mutually exclusive by the two toggle handlers,
	/// CarregaConfig and SalvaConfig.
	/// </summary>
	public Toggle jogarANoite;
	
	public Toggle jogarComChuva;
	
	public Toggle jogarTempoLocal;
	
	public Text txtColaborador;
	
	public GameObject btOpcoesUltraLeves;
	
	public GameObject btMotoG1;
	
	public GameObject btMotoG1Leve;
	
	public GameObject btBaixo;
	
	public GameObject btMedio;
	
	public GameObject btAlto;
	
	public GameObject btUltra;
	
	public GameObject btContinuarJogo;
	
	public Button btContinuarJogoBotao;
	
	public GameObject btJogarComMods;
	
	public GameObject btIniciarJogoPequeno;
	
	public GameObject btIniciarJogoGrande;

	/// <summary>
	/// Activated by AtivaBSODOBB when a handler that leaves this scene throws.
	/// </summary>
	public GameObject telaAzul;

	public void AtivaBSODOBB()
	{
		telaAzul.SetActive(true);
	}

	/// <summary>
	/// Turning local time on clears the night toggle; turning it off changes nothing. If the night
	/// toggle's change event calls ToggleTempoAlterouNoite, that call does nothing, because it only
	/// acts while its own toggle is on.
	/// </summary>
	public void ToggleTempoAlterouHorarioLocal()
	{
		if(jogarTempoLocal.isOn)
		{
			jogarANoite.isOn = false;
		}
	}

	/// <summary>
	/// Writes into MEPCONTROL's static flag, which Start copies back into this toggle on the next
	/// menu load.
	/// </summary>
	public void ToggleMostrarSystemInfo()
	{
		MEPCONTROL.mostrarSystemInfo = tgSystemInfo.isOn;
	}
	
	public void ToggleTempoAlterouNoite()
	{
		if(jogarANoite.isOn)
		{
			jogarTempoLocal.isOn = false;
		}
	}

	/// <summary>
	/// Nothing is reset until the user confirms. Only the confirm button carries the callback, and
	/// the text is English or Portuguese depending on ehEng.
	/// </summary>
	public void ClicouResetaPreferencias()
	{
		if(ehEng)
		{
			EasyMessageBox.Show("Are you sure that you want to reset all Proton Bus settings?\n\nThis includes game specific settings and controls.\n\nYou will need to login again too.",null,null,null,false,null,"Cancel",null,null,"Confirm, reset settings",()=>{
				ResetaPreferencias();
			});
		}
		else
		{
			EasyMessageBox.Show("Tem certeza que quer resetar todas as configurações do jogo?\n\nIsso inclui as configurações específicas do jogo e os controles.\n\nVocê precisará fazer login novamente, também.",null,null,null,false,null,"Cancelar",null,null,"Confirmar, resetar configurações",()=>{
				ResetaPreferencias();
			});
		}
	}
	
	/// <summary>
	/// The order matters. Both preference stores are wiped, then the first-run preset is written
	/// into the empty CyveviaPrefs, then scene 0 reloads so Awake rereads everything. The
	/// firstrun.check file is kept, so Awake will not rerun setup and the preset written here is
	/// what the user starts from.
	/// </summary>
	public void ResetaPreferencias()
	{
		Debug.LogError("Configuracoes resetadas pelo usuario");
		CyveviaPrefs.DeleteAll();
		PlayerPrefs.DeleteAll();
		ConfiguraPelaPrimeiraVez();
		SceneManager.LoadScene(0);
	}
	
	/// <summary>
	/// The link depends on MEPCONTROL.ehRodoviario; the same split is used for YouTube and the help
	/// site.
	/// </summary>
	public void clicouFace()
	{
		if (MEPCONTROL.ehRodoviario)
		{
			Application.OpenURL(ProtonConstantes.faceRodoviario);
		}else{
			Application.OpenURL(ProtonConstantes.faceUrbano);
		}
	}
	
	public void clicouYouTube()
	{
		if (MEPCONTROL.ehRodoviario)
		{
			Application.OpenURL(ProtonConstantes.youtubeRodoviario);
		}else{
			Application.OpenURL(ProtonConstantes.youtubeUrbano);
		}
	}
	
	/// <summary>
	/// Saves the toggles and frame settings before the single-mode load, so the mod bus-selection
	/// scene starts with current values. It also collapses the options group for the next visit.
	/// </summary>
	public void botaoIniciarJogoMods()
	{
		SalvaEstadoBotoesEntrada();
		SalvaConfig();
		SceneManager.LoadScene("LOAD1_cenaEscolhaOnibusMod");
	}
	
	public void botaoMods()
	{
		SceneManager.LoadScene("cenaMods");
	}
	
	public void botaoExtras()
	{
		SceneManager.LoadScene("op extras");
	}

	public void botaoExtras2()
	{
		SceneManager.LoadScene("op extras 2");
	}
	
	public void botaoAjudaTeclado()
	{
		// Opens a fixed keyboard-shortcuts help page in the system browser.
		Application.OpenURL("http://blog.bussim.example/2017/05/atalhos-de-teclado.html");
	}
	
	public void botaoPatrocinar()
	{
		ProtonConstantes.clicouBotaoColaborar(false);
	}
	
	/// <summary>
	/// Stored ints map to toggles, where 1 is on and any other value is off. Exceptions are
	/// swallowed, so toggles already set keep their values.
	/// </summary>
	public void CarregaConfig()
	{
		try
		{
			jogarANoite.isOn = CyveviaPrefs.GetInt("jogarANoite",0) == 1;
			jogarTempoLocal.isOn = CyveviaPrefs.GetInt("jogarTempoLocal",0) == 1;
			jogarComChuva.isOn = CyveviaPrefs.GetInt("tahChovendo",0) == 1;
			
			// If both keys are 1, night wins: local time is cleared here, so the next check finds
			// it off. Stored 1 and 1 gives night on and local off.
			if(jogarANoite.isOn)
			{
				jogarTempoLocal.isOn = false;
			}
			
			if(jogarTempoLocal.isOn)
			{
				jogarANoite.isOn = false;
			}
			
			// Of the presets in this class, only OpcoesUltra writes 1; the others that set the key
			// write 0. Presets do not reload the scene, so a hidden toggle reappears only the next
			// time Awake runs.
			if(CyveviaPrefs.GetInt("tipoAmbiente",0) == 0)
			{
				jogarTempoLocal.isOn = false;
				jogarTempoLocal.gameObject.SetActive(false);
			}
		}catch
		{
		}
	}
	
	public void clicouSobre()
	{
		SceneManager.LoadScene("cenaAgradecimentos");
	}
	
	/// <summary>
	/// Writes the three toggles as 0/1 ints, applying the same night-over-local rule first. The
	/// frame-rate part sits outside the try, so it still runs if the toggle part throws.
	/// </summary>
	public void SalvaConfig()
	{
		try
		{
			if(jogarANoite.isOn)
			{
				jogarTempoLocal.isOn = false;
			}
			
			if(jogarTempoLocal.isOn)
			{
				jogarANoite.isOn = false;
			}
			
			if(jogarANoite.isOn)
			{
				CyveviaPrefs.SetInt("jogarANoite", 1);
			}
			else
			{
				CyveviaPrefs.SetInt("jogarANoite", 0);
			}
			
			if(jogarTempoLocal.isOn)
			{
				CyveviaPrefs.SetInt("jogarTempoLocal", 1);
			}
			else
			{
				CyveviaPrefs.SetInt("jogarTempoLocal", 0);
			}
			
			if(jogarComChuva.isOn)
			{
				CyveviaPrefs.SetInt("tahChovendo", 1);
			}
			else
			{
				CyveviaPrefs.SetInt("tahChovendo", 0);
			}
		}catch
		{
		}
		
		// Defaults to 30 when no preset has stored a value yet.
		int fpsMaximo = CyveviaPrefs.GetInt("maxFPS",30);
		
		Application.targetFrameRate = fpsMaximo;

		// maxFPS 90 (high or ultra) gives targetFrameRate 90 and a fixed step of 0.02 s, which is
		// 50 physics steps per second. Any value of 30 or less gives 0.0334 s, about 30 steps per
		// second.
		if(fpsMaximo > 30)
		{
			Time.fixedDeltaTime = 0.02f;
		}
		else
		{
			Time.fixedDeltaTime = 0.0334f;
		}
		
		CyveviaPrefs.Save();
	}
	
	/// <summary>
	/// The stored flag lets Awake reopen the group. Every handler that heads toward gameplay or the
	/// savegame list resets it to 0 through SalvaEstadoBotoesEntrada. The options-scene handlers do
	/// not, so the flag stays set across loads of those scenes.
	/// </summary>
	public void MostraEscondeBotoes()
	{
		this.mostrarBotoesOpcoesEntrada = !this.mostrarBotoesOpcoesEntrada;
		
		grupoBotoesUIEntrada.SetActive(this.mostrarBotoesOpcoesEntrada);
		
		if (this.mostrarBotoesOpcoesEntrada)
		{
			CyveviaPrefs.SetInt("mostrarBotoesOpcoesEntrada",1);
			imgFundoEntrada.color = corImgFundoMenuAberto;
		}
		else
		{
			CyveviaPrefs.SetInt("mostrarBotoesOpcoesEntrada",0);
			imgFundoEntrada.color = corImgFundoNormal;
		}
	}
	
	/// <summary>
	/// Low terrain profile across ten terr* keys: details off, detail patches on, pixel error 80,
	/// detail distance 80, density 0.2, tree distance 250 and 50 mesh trees.
	/// </summary>
	private void SetTerrenoOpcoesBaixas()
	{
		//1
		CyveviaPrefs.SetInt("terrDetalhes", 0);
		
		// 2
		CyveviaPrefs.SetInt("terrDetalhesPatches", 1);
		
		//3
		CyveviaPrefs.SetInt("terrPixelError",80);
		
		//4
		CyveviaPrefs.SetInt("terrBaseMapDist",1000);
		
		//5
		CyveviaPrefs.SetInt("terrDetailDist",80);
		
		//6
		CyveviaPrefs.SetFloat("terrDetailDens",0.2f);
		
		//7
		CyveviaPrefs.SetInt("terrTreeDist",250);
		
		//8
		CyveviaPrefs.SetInt("terrBillboardStart",50);
		
		//9
		CyveviaPrefs.SetInt("terrFadeLenght",5);
		
		//10
		CyveviaPrefs.SetInt("terrMaxMeshTrees",50);
	}
	
	/// <summary>
	/// Differs from the low profile only in patches 0, detail distance 0, density 0 and mesh trees
	/// 0.
	/// </summary>
	private void SetTerrenoOpcoesMuitoBaixas()
	{
		//1
		CyveviaPrefs.SetInt("terrDetalhes", 0);
		
		// 2
		CyveviaPrefs.SetInt("terrDetalhesPatches", 0);
		
		//3
		CyveviaPrefs.SetInt("terrPixelError",80);
		
		//4
		CyveviaPrefs.SetInt("terrBaseMapDist",1000);
		
		//5
		CyveviaPrefs.SetInt("terrDetailDist",0);
		
		//6
		CyveviaPrefs.SetFloat("terrDetailDens",0);
		
		//7
		CyveviaPrefs.SetInt("terrTreeDist",250);
		
		//8
		CyveviaPrefs.SetInt("terrBillboardStart",50);
		
		//9
		CyveviaPrefs.SetInt("terrFadeLenght",5);
		
		//10
		CyveviaPrefs.SetInt("terrMaxMeshTrees",0);
	}
	
	/// <summary>
	/// High terrain profile: details on, pixel error 5, density 1, tree distance 400 and billboards
	/// starting at 250.
	/// </summary>
	private void SetTerrenoOpcoesAltas()
	{
		//1
		CyveviaPrefs.SetInt("terrDetalhes", 1);
		
		// 2
		CyveviaPrefs.SetInt("terrDetalhesPatches", 1);
		
		//3
		CyveviaPrefs.SetInt("terrPixelError",5);
		
		//4
		CyveviaPrefs.SetInt("terrBaseMapDist",1000);
		
		//5
		CyveviaPrefs.SetInt("terrDetailDist",80);
		
		//6
		CyveviaPrefs.SetFloat("terrDetailDens",1);
		
		//7
		CyveviaPrefs.SetInt("terrTreeDist",400);
		
		//8
		CyveviaPrefs.SetInt("terrBillboardStart",250);
		
		//9
		CyveviaPrefs.SetInt("terrFadeLenght",5);
		
		//10
		CyveviaPrefs.SetInt("terrMaxMeshTrees",50);
	}
    
    /// <summary>
    /// Starts from the high profile and then raises billboard start to 2000, fade length to 200 and
    /// tree distance to 500. Mesh trees stays at 50.
    /// </summary>
    private void SetTerrenoOpcoesUltras()
    {
		SetTerrenoOpcoesAltas();

		//8
		CyveviaPrefs.SetInt("terrBillboardStart",2000);
		
		//9
		CyveviaPrefs.SetInt("terrFadeLenght",200);
		
		//10
		CyveviaPrefs.SetInt("terrMaxMeshTrees",50);

		CyveviaPrefs.SetInt("terrTreeDist",500);
    }
	
	/// <summary>
	/// Low preset with quality level 2; the true argument lets Unity apply expensive changes such
	/// as anti-aliasing at once. It caps at 30 FPS, 150 view distance and 10 cars, 10 pedestrians
	/// and 1 bus, with only the left mirror and shadows and effects off. maxFPS takes effect
	/// through SalvaConfig; the other keys matter only where other code reads them.
	/// </summary>
	public void OpcoesBaixas()
	{
		QualitySettings.SetQualityLevel(2, true);

		SetTerrenoOpcoesBaixas();
		
		CyveviaPrefs.SetInt("usarNuvensBonitas",0);
		
		CyveviaPrefs.SetInt("configAICarros",0);
		
		CyveviaPrefs.SetInt("configAIBuses",0);
		
		CyveviaPrefs.SetInt("usarVidrosMolhadosUltra",0);
		
		CyveviaPrefs.SetInt("usarDetalhesExtras1",0);
		
		CyveviaPrefs.SetInt("usarSkinsDoMapa",0);

		CyveviaPrefs.SetInt("tipoAmbiente",0);
		
		CyveviaPrefs.SetInt("luzesRealistas",0);
		
		CyveviaPrefs.SetInt("tiposPassageirosAUsar",2);
		
		CyveviaPrefs.SetInt("distanciaVisivel", 150);
		
		CyveviaPrefs.SetInt("maxFPS", 30);
		
		CyveviaPrefs.SetInt("usarSombras", 0);
		
		CyveviaPrefs.SetInt("usarSombrasDeNoite", 0);
		
		CyveviaPrefs.SetInt("usarEfeitos", 0);
		
		CyveviaPrefs.SetInt("usarAmpBloom", 0);
		
		CyveviaPrefs.SetInt("usarAO", 0);
		
		CyveviaPrefs.SetInt("usarAntialiasing", 0);
		
		CyveviaPrefs.SetInt("usarFog", 0);
		
		CyveviaPrefs.SetInt("particulasJogador", 0);
		
		CyveviaPrefs.SetInt("usarReflexos", 0);
		
		CyveviaPrefs.SetInt("maxCars", 10);
		CyveviaPrefs.SetInt("maxPeds", 10);
		CyveviaPrefs.SetInt("maxBuses", 1);
		
		CyveviaPrefs.SetInt("porcentagemPassageiros", 15);
		
		CyveviaPrefs.SetInt("porcentagemCarrosEstacionados", 20);
		CyveviaPrefs.SetInt("retrovisorEsq", 1);
		CyveviaPrefs.SetInt("retrovisorDir", 0);
		CyveviaPrefs.SetInt("retrovisorMeio", 0);
		
		CyveviaPrefs.SetInt("otimizarEspelhos", 1);
		
		CyveviaPrefs.SetInt("otimizarF1", 1);
		
		CyveviaPrefs.SetInt("onibusEstacionados", 0);
		
		CyveviaPrefs.SetInt("agua", 0);
		
		CyveviaPrefs.SetInt("arvores3D", 0);
		
		CyveviaPrefs.SetInt("usarTrensDoMapa", 0);
		
		CyveviaPrefs.SetInt("usarDistanciaDinamica", 0);
		
		CyveviaPrefs.SetInt("otimizarLuzesDistantes", 1);
		
		CyveviaPrefs.SetInt("espelhosMaisQualidade", 0);
		CyveviaPrefs.SetInt("graficosMaisSimples", 0);
	}
	
	/// <summary>
	/// Medium uses the low terrain profile at quality level 5. It raises view distance to 400 and
	/// traffic to 15, 10 and 3, and turns on map skins, water 1, parked buses and both side
	/// mirrors.
	/// </summary>
	public void OpcoesMedias()
	{
		QualitySettings.SetQualityLevel(5, true);

		SetTerrenoOpcoesBaixas();
		
		CyveviaPrefs.SetInt("usarNuvensBonitas",0);
		CyveviaPrefs.SetInt("configAICarros",0);
		CyveviaPrefs.SetInt("configAIBuses",0);
		CyveviaPrefs.SetInt("usarVidrosMolhadosUltra",0);

		CyveviaPrefs.SetInt("usarSkinsDoMapa",1);
		CyveviaPrefs.SetInt("usarDetalhesExtras1",0);
		CyveviaPrefs.SetInt("tipoAmbiente",0);
		CyveviaPrefs.SetInt("luzesRealistas",0);
		CyveviaPrefs.SetInt("tiposPassageirosAUsar",0);
		CyveviaPrefs.SetInt("distanciaVisivel", 400);
		CyveviaPrefs.SetInt("maxFPS", 30);
		CyveviaPrefs.SetInt("usarSombras", 0);
		CyveviaPrefs.SetInt("usarSombrasDeNoite", 0);
		CyveviaPrefs.SetInt("usarEfeitos", 0);
		
		CyveviaPrefs.SetInt("usarAmpBloom", 0);
		CyveviaPrefs.SetInt("usarAO", 0);
		CyveviaPrefs.SetInt("usarAntialiasing", 0);
		CyveviaPrefs.SetInt("usarFog", 0);
		CyveviaPrefs.SetInt("particulasJogador", 1);
		CyveviaPrefs.SetInt("usarReflexos", 0);
		CyveviaPrefs.SetInt("maxCars", 15);
		CyveviaPrefs.SetInt("maxPeds", 10);
		CyveviaPrefs.SetInt("maxBuses", 3);
		CyveviaPrefs.SetInt("porcentagemPassageiros", 25);
		CyveviaPrefs.SetInt("porcentagemCarrosEstacionados", 60);
		CyveviaPrefs.SetInt("retrovisorEsq", 1);
		CyveviaPrefs.SetInt("retrovisorDir", 1);
		CyveviaPrefs.SetInt("retrovisorMeio", 0);
		CyveviaPrefs.SetInt("otimizarEspelhos", 1);
		CyveviaPrefs.SetInt("otimizarF1", 1);
		CyveviaPrefs.SetInt("onibusEstacionados", 1);
		CyveviaPrefs.SetInt("agua", 1);
		CyveviaPrefs.SetInt("arvores3D", 0);
		CyveviaPrefs.SetInt("usarTrensDoMapa", 0);

		CyveviaPrefs.SetInt("usarDistanciaDinamica", 0);
		
		CyveviaPrefs.SetInt("otimizarLuzesDistantes", 1);
		
		CyveviaPrefs.SetInt("espelhosMaisQualidade", 0);
		CyveviaPrefs.SetInt("graficosMaisSimples", 0);
	}
	
	/// <summary>
	/// High uses quality 5 and the high terrain profile, with 90 FPS and view distance 999. It
	/// turns on shadows, anti-aliasing, fog, reflections, trains, dynamic distance and all three
	/// mirrors, with traffic at 60, 30 and 5. Water is 0 here.
	/// </summary>
	public void OpcoesAltas()
	{
		QualitySettings.SetQualityLevel(5, true);
		
		SetTerrenoOpcoesAltas();
		
		CyveviaPrefs.SetInt("usarNuvensBonitas",0);
		CyveviaPrefs.SetInt("configAICarros",1);
		CyveviaPrefs.SetInt("configAIBuses",1);
		CyveviaPrefs.SetInt("usarVidrosMolhadosUltra",1);
		CyveviaPrefs.SetInt("usarSkinsDoMapa",1);
		CyveviaPrefs.SetInt("usarDetalhesExtras1",1);
		CyveviaPrefs.SetInt("tipoAmbiente",0);
		CyveviaPrefs.SetInt("luzesRealistas",0);
		CyveviaPrefs.SetInt("tiposPassageirosAUsar",1);
		CyveviaPrefs.SetInt("distanciaVisivel", 999);
		CyveviaPrefs.SetInt("maxFPS", 90);
		CyveviaPrefs.SetInt("usarSombras", 1);
		CyveviaPrefs.SetInt("usarSombrasDeNoite", 0);
		CyveviaPrefs.SetInt("usarAO", 0);
		CyveviaPrefs.SetInt("usarEfeitos", 0);
		CyveviaPrefs.SetInt("agua", 0);
		CyveviaPrefs.SetInt("usarAmpBloom", 0);
		CyveviaPrefs.SetInt("usarAntialiasing",1);
		CyveviaPrefs.SetInt("usarFog", 1);
		CyveviaPrefs.SetInt("particulasJogador", 1);
		CyveviaPrefs.SetInt("usarReflexos", 1);
		CyveviaPrefs.SetInt("maxCars", 60);
		CyveviaPrefs.SetInt("maxPeds", 30);
		CyveviaPrefs.SetInt("maxBuses", 5);
		CyveviaPrefs.SetInt("porcentagemPassageiros", 30);
		CyveviaPrefs.SetInt("porcentagemCarrosEstacionados", 90);
		CyveviaPrefs.SetInt("retrovisorEsq", 1);
		CyveviaPrefs.SetInt("retrovisorDir", 1);
		CyveviaPrefs.SetInt("retrovisorMeio", 1);
		CyveviaPrefs.SetInt("otimizarEspelhos", 1);
		CyveviaPrefs.SetInt("otimizarF1", 0);
		CyveviaPrefs.SetInt("onibusEstacionados", 1);
		CyveviaPrefs.SetInt("arvores3D", 0);
		CyveviaPrefs.SetInt("usarTrensDoMapa", 1);

		CyveviaPrefs.SetInt("usarDistanciaDinamica", 1);
		
		CyveviaPrefs.SetInt("otimizarLuzesDistantes", 1);
		
		CyveviaPrefs.SetInt("espelhosMaisQualidade", 0);
		CyveviaPrefs.SetInt("graficosMaisSimples", 0);
	}
	
	/// <summary>
	/// Ultra builds on high: it runs OpcoesAltas, then the ultra terrain, then overrides. Dynamic
	/// distance goes back off and view distance becomes 900. The confirm button of the dialog adds
	/// a further layer; cancelling keeps these values.
	/// </summary>
	public void OpcoesUltra()
	{
		OpcoesAltas();
		
		SetTerrenoOpcoesUltras();
		
		CyveviaPrefs.SetInt("agua", 1);
		CyveviaPrefs.SetInt("usarNuvensBonitas",1);
		// Must come after SetTerrenoOpcoesUltras. That call reruns the high profile, which would
		// reset this key to 80.
		CyveviaPrefs.SetInt("terrDetailDist", 250);
		CyveviaPrefs.SetInt("configAICarros",2);
		CyveviaPrefs.SetInt("configAIBuses",2);
		CyveviaPrefs.SetInt("usarSkinsDoMapa",1);
		CyveviaPrefs.SetInt("usarVidrosMolhadosUltra",1);
		// The only write of 1 in this class. It lets CarregaConfig keep the local-time toggle
		// visible.
		CyveviaPrefs.SetInt("tipoAmbiente",1);
		CyveviaPrefs.SetInt("luzesRealistas",1);
		CyveviaPrefs.SetInt("usarSombrasDeNoite", 0);
		CyveviaPrefs.SetInt("maxCars", 100);
		CyveviaPrefs.SetInt("maxPeds", 60);
		CyveviaPrefs.SetInt("maxBuses", 10);
		CyveviaPrefs.SetInt("usarAO", 0);
		CyveviaPrefs.SetInt("distanciaVisivel", 900);
		CyveviaPrefs.SetInt("arvores3D", 1);
		CyveviaPrefs.SetInt("usarEfeitos", 1);
		CyveviaPrefs.SetInt("usarAmpBloom", 1);
		CyveviaPrefs.SetInt("usarTrensDoMapa", 1);

		CyveviaPrefs.SetInt("usarDistanciaDinamica", 0);
		
		CyveviaPrefs.SetInt("otimizarLuzesDistantes", 1);
		
		CyveviaPrefs.SetInt("espelhosMaisQualidade", 1);
		
		// A failure while showing the dialog is swallowed; the ultra keys are already written by
		// then.
		try
		{
			if(ehEng)
			{
				EasyMessageBox.Show("If you have a top modern high-end GPU you may enable even more features. They may cause fps drop on entry-level GPUs, like GTX 1050 and lower, specially when raining at night.\n\nDo you want these extra features? You may change individual settings later at other options (graphics, simulation, etc).",null,null,null,false,null,"Nope, keep Default Ultra",null,null,"Apply Ultra for high-end modern GPUs",()=>{
					OpcoesUltraGPUsTops();
				});
			}
			else
			{
				EasyMessageBox.Show("Se você tiver uma placa de vídeo moderna das tops, você pode ativar ainda mais recursos. Eles podem causar quedas de fps nas GPUs de entrada, como a GTX 1050 e inferiores, especialmente à noite com chuva.\n\nQuer experimentar estas configurações extras? Depois você poderá reconfigurar as coisas individualmente nas demais opções (gráficas, simulação etc).",null,null,null,false,null,"Manter o Ultra Padrão",null,null,"Aplicar Ultra para placas de vídeo top e recentes",()=>{
					OpcoesUltraGPUsTops();
				});
			}
		}catch
		{
			
		}
	}
	
	/// <summary>
	/// Runs only from the confirm callback, after OpcoesUltra has finished. It overwrites
	/// OpcoesUltra's values with night shadows, ambient occlusion, view distance 1200 and water 2.
	/// </summary>
	private void OpcoesUltraGPUsTops()
	{
		CyveviaPrefs.SetInt("usarNuvensBonitas",1);
		CyveviaPrefs.SetInt("usarSombrasDeNoite", 1);
		CyveviaPrefs.SetInt("usarAO", 1);
		CyveviaPrefs.SetInt("distanciaVisivel", 1200);
		CyveviaPrefs.SetInt("agua", 2);
	}
	
	/// <summary>
	/// Also the first-run and reset preset. It writes only four terrain keys (details on, patches
	/// on, detail distance 150, density 1) and leaves the other terr* keys as stored. Keys it never
	/// writes, such as luzesRealistas, arvores3D or graficosMaisSimples, keep their stored values
	/// or stay unset after a reset.
	/// </summary>
	public void OpcoesMotoG1()
	{
		CyveviaPrefs.SetInt("configAICarros",0);
		CyveviaPrefs.SetInt("configAIBuses",0);
		CyveviaPrefs.SetInt("usarSkinsDoMapa",1);
		CyveviaPrefs.SetInt("usarVidrosMolhadosUltra",0);
		CyveviaPrefs.SetInt("usarDetalhesExtras1",1);

		CyveviaPrefs.SetInt("tipoAmbiente",0);

		CyveviaPrefs.SetInt("tiposPassageirosAUsar",1);
		
		CyveviaPrefs.SetInt("distanciaVisivel", 200);
		CyveviaPrefs.SetInt("maxFPS", 30);
		CyveviaPrefs.SetInt("usarSombras", 0);
		CyveviaPrefs.SetInt("usarSombrasDeNoite", 0);
		CyveviaPrefs.SetInt("usarAO", 0);
		CyveviaPrefs.SetInt("tiposPassageirosAUsar", 0);
		CyveviaPrefs.SetInt("usarEfeitos", 0);
		CyveviaPrefs.SetInt("agua", 0);
		CyveviaPrefs.SetInt("resolucao", 1);
		QualitySettings.SetQualityLevel(5, true);
		CyveviaPrefs.SetInt("terrDetalhes", 1);
		CyveviaPrefs.SetInt("terrDetalhesPatches", 1);
		CyveviaPrefs.SetInt("terrDetailDist", 150);
		CyveviaPrefs.SetFloat("terrDetailDens", 1);
		
		CyveviaPrefs.SetInt("usarAmpBloom", 0);
		CyveviaPrefs.SetInt("usarAntialiasing",1);
		CyveviaPrefs.SetInt("usarFog", 0);
		CyveviaPrefs.SetInt("particulasJogador", 1);
		CyveviaPrefs.SetInt("usarReflexos", 1);
		
		CyveviaPrefs.SetInt("maxCars", 10);
		CyveviaPrefs.SetInt("maxPeds", 10);
		CyveviaPrefs.SetInt("maxBuses", 2);
		CyveviaPrefs.SetInt("porcentagemPassageiros", 30);
		CyveviaPrefs.SetInt("porcentagemCarrosEstacionados", 50);
		CyveviaPrefs.SetInt("retrovisorEsq", 1);
		CyveviaPrefs.SetInt("retrovisorDir", 1);
		CyveviaPrefs.SetInt("retrovisorMeio", 0);
		CyveviaPrefs.SetInt("otimizarEspelhos", 1);
		CyveviaPrefs.SetInt("otimizarF1", 1);
		CyveviaPrefs.SetInt("onibusEstacionados", 1);
		CyveviaPrefs.SetInt("usarTrensDoMapa", 1);

		CyveviaPrefs.SetInt("usarDistanciaDinamica", 0);
		
		CyveviaPrefs.SetInt("otimizarLuzesDistantes", 1);
		
		CyveviaPrefs.SetInt("espelhosMaisQualidade", 0);
	}
	
	/// <summary>
	/// Runs the MotoG1 preset and then overrides it. The low terrain profile replaces MotoG1's
	/// detail values, and the override also sets resolution 2, quality level 2, view distance 150,
	/// no mirrors and traffic at 10, 10 and 2.
	/// </summary>
	public void OpcoesMotoG1Leve()
	{
		OpcoesMotoG1();
		
		SetTerrenoOpcoesBaixas();
		
		CyveviaPrefs.SetInt("usarAmpBloom", 0);
		
		CyveviaPrefs.SetInt("configAICarros",0);
		CyveviaPrefs.SetInt("configAIBuses",0);
		CyveviaPrefs.SetInt("usarSkinsDoMapa",0);
		CyveviaPrefs.SetInt("tiposPassageirosAUsar",2);
		
		CyveviaPrefs.SetInt("distanciaVisivel", 150);
		
		CyveviaPrefs.SetInt("particulasJogador", 0);
		CyveviaPrefs.SetInt("usarReflexos", 0);
		
		CyveviaPrefs.SetInt("maxCars", 10);
		CyveviaPrefs.SetInt("maxPeds", 10);
		CyveviaPrefs.SetInt("maxBuses", 2);
		
		CyveviaPrefs.SetInt("usarAntialiasing",0);
		
		CyveviaPrefs.SetInt("porcentagemPassageiros", 25);
		CyveviaPrefs.SetInt("porcentagemCarrosEstacionados", 25);
		CyveviaPrefs.SetInt("retrovisorEsq", 0);
		CyveviaPrefs.SetInt("retrovisorDir", 0);
		CyveviaPrefs.SetInt("retrovisorMeio", 0);
		CyveviaPrefs.SetInt("otimizarEspelhos", 1);
		CyveviaPrefs.SetInt("otimizarF1", 1);
		CyveviaPrefs.SetInt("onibusEstacionados", 0);
		CyveviaPrefs.SetInt("usarTrensDoMapa", 0);

		CyveviaPrefs.SetInt("usarDistanciaDinamica", 0);
		
		CyveviaPrefs.SetInt("otimizarLuzesDistantes", 1);
		
		CyveviaPrefs.SetInt("espelhosMaisQualidade", 0);
		
		CyveviaPrefs.SetInt("usarEfeitos", 0);
		CyveviaPrefs.SetInt("agua", 0);
		CyveviaPrefs.SetInt("resolucao", 2);
		
		QualitySettings.SetQualityLevel(2, true);
		
		CyveviaPrefs.SetInt("usarSombras", 0);
	}
	
	/// <summary>
	/// Standalone lightest preset: very low terrain, quality level 1, view distance 100, traffic at
	/// 5, 5 and 1, and no mirrors. It does not write maxFPS, fog, ambient occlusion, night shadows
	/// or tipoAmbiente, so those keep earlier values.
	/// </summary>
	public void OpcoesUltraLeves()
	{
		SetTerrenoOpcoesMuitoBaixas();
		CyveviaPrefs.SetInt("usarAmpBloom", 0);
		
		CyveviaPrefs.SetInt("configAICarros",0);
		CyveviaPrefs.SetInt("configAIBuses",0);
		CyveviaPrefs.SetInt("usarSkinsDoMapa",0);
		CyveviaPrefs.SetInt("tiposPassageirosAUsar",2);
		
		CyveviaPrefs.SetInt("distanciaVisivel", 100);
		
		CyveviaPrefs.SetInt("particulasJogador", 0);
		CyveviaPrefs.SetInt("usarReflexos", 0);
		
		CyveviaPrefs.SetInt("maxCars", 5);
		CyveviaPrefs.SetInt("maxPeds", 5);
		CyveviaPrefs.SetInt("maxBuses", 1);
		
		CyveviaPrefs.SetInt("usarAntialiasing",0);
		
		CyveviaPrefs.SetInt("porcentagemPassageiros", 10);
		CyveviaPrefs.SetInt("porcentagemCarrosEstacionados", 5);
		CyveviaPrefs.SetInt("retrovisorEsq", 0);
		CyveviaPrefs.SetInt("retrovisorDir", 0);
		CyveviaPrefs.SetInt("retrovisorMeio", 0);
		CyveviaPrefs.SetInt("otimizarEspelhos", 1);
		CyveviaPrefs.SetInt("otimizarF1", 1);
		CyveviaPrefs.SetInt("onibusEstacionados", 0);
		CyveviaPrefs.SetInt("usarTrensDoMapa", 0);

		CyveviaPrefs.SetInt("usarDistanciaDinamica", 0);
		
		CyveviaPrefs.SetInt("otimizarLuzesDistantes", 1);
		
		CyveviaPrefs.SetInt("espelhosMaisQualidade", 0);
		
		CyveviaPrefs.SetInt("usarEfeitos", 0);
		CyveviaPrefs.SetInt("agua", 0);
		CyveviaPrefs.SetInt("resolucao", 2);
		
		CyveviaPrefs.SetInt("usarSombras", 0);
		
		QualitySettings.SetQualityLevel(1, true);
	}
	
	/// <summary>
	/// Saves first, then loads a gameplay-path scene. Any exception shows telaAzul instead of
	/// leaving the user on a half-saved menu.
	/// </summary>
	public void IniciarJogo()
	{
		try
		{
			SalvaEstadoBotoesEntrada();
			SalvaConfig();
			
			// Defaults to 1, so the compatibility notice shows until something stores a different
			// value.
			if(CyveviaPrefs.GetInt("mostrarAvisoDeCompatibilidade",1) == 1)
			{
				SceneManager.LoadScene("avisoCompatibilidade",LoadSceneMode.Single);		
			}
			else
			{
				SceneManager.LoadScene("LOAD1_cenaEscolhaOnibus",LoadSceneMode.Single);
			}
		}catch
		{
			AtivaBSODOBB();
		}
	}
	
	public void FechaJogo()
	{
		Application.Quit();
	}
	
	public void clicouOpcoesSom()
	{
		SceneManager.LoadScene("op som",LoadSceneMode.Single);
	}

	public void clicouOpcoesJogo()
	{
		SceneManager.LoadScene("op jogo",LoadSceneMode.Single);
	}
	
	public void clicouOpcoesGraficos()
	{
		SceneManager.LoadScene("op graficos",LoadSceneMode.Single);
	}
	
	/// <summary>
	/// Collapses the options group for the next menu load.
	/// </summary>
	private void SalvaEstadoBotoesEntrada()
	{
		CyveviaPrefs.SetInt("mostrarBotoesOpcoesEntrada",0);
	}
	
	/// <summary>
	/// Clears loadSaveGame before the map loads; Start disables the continue button while that key
	/// is 1.
	/// </summary>
	public void IniciarJogoSalvo()
	{
		try
		{
			CyveviaPrefs.SetInt("loadSaveGame",0);
			
			SalvaEstadoBotoesEntrada();
			SalvaConfig();
			ProtonConstantes.CarregaMapaAgora();
		}catch
		{
			AtivaBSODOBB();
		}
	}

	/// <summary>
	/// Logged at error level so it shows in error-only logs, then applies the MotoG1 preset.
	/// </summary>
	private void ConfiguraPelaPrimeiraVez()
	{
		Debug.LogError("Configurando pela primeira vez");
		OpcoesMotoG1();
	}
	
	/// <summary>
	/// Shows the dialog at most once. It is skipped when id is 1, when temp_japediuasenha is 1 in
	/// PlayerPrefs, or when it has already shown in this process. The static flag is set before the
	/// try, so a failing dialog is not retried. ResetaPreferencias wipes PlayerPrefs, so after a
	/// reset the dialog can appear again.
	/// </summary>
	public void MostraMsgPraPedirASenha(int id)
	{
		if(id == 1)
		{
			return;
		}
		
		if(PlayerPrefs.GetInt("temp_japediuasenha") == 1)
		{
			return;
		}

		if(jaMostrouMsgRestauracao)
		{
			return;
		}
		
		jaMostrouMsgRestauracao = true;

		try
		{
			string msgRestauracao = "";
			
			string okTexto = "";
			string semTexto = "";
			
			if(ehEng)
			{
				okTexto = "Ok, remember me";
				semTexto = "Thanks, I already have it";
			}
			else
			{
				okTexto = "Ok, lembre-me depois";
				semTexto = "Obrigado, já tenho a senha";
			}
			
			string emailRef = "";
			
			if(MEPCONTROL.ehRodoviario)
			{
				emailRef = ProtonConstantes.emailRodoviario;
			}
			else
			{
				emailRef = ProtonConstantes.emailUrbano;
			}
			
			if(ehEng)
			{
				msgRestauracao = "Hey! It seems that you are a supporter! Thank you very much! Please send us the invoice number from Google to get the password for restoration (L2/L3) and for PC (L3 only). It will be necessary if you reinstall the app or switch device. Copy the GPA or the invoice number that Google has emailed to you and send it to:\n\n" + emailRef + "\n\nResponse will be in two working days. Find the GPA at pay.google.com. You may continue using the app ;)";
			}
			else
			{
				msgRestauracao = "Ei, parece que você é um colaborador! Muito obrigado pelo apoio! Por favor, envie seu número do pedido do Google para obter a senha de restauração (L2/L3) e de PC (somente L3). Ela será necessária ao reinstalar o app ou ao trocar de aparelho. Copie o GPA ou número do pedido que o Google te mandou por e-mail e envie para:\n\n" + emailRef + "\n\nA resposta virá em até dois dias úteis. Encontre o GPA em pay.google.com. Você pode continuar usando o app :)";
			}
			
			// Only the second button, the one saying the user already has the password, carries a
			// callback. The first button stores nothing, so the dialog can return in a later run.
			EasyMessageBox.Show(msgRestauracao, null, null, null, false, null, okTexto, null, null, semTexto, ()=> 
				{
					PlayerPrefs.SetInt("temp_japediuasenha",1);
				}
			);
		}catch
		{
		}
	}

	
	/// <summary>
	/// Static, so it survives scene reloads and limits the dialog to once per process.
	/// </summary>
	public static bool jaMostrouMsgRestauracao = false;
	
	/// <summary>
	/// Takes the first tier that matches, in order L3, L2, A19, L1, else L0, then appends the
	/// version and graphics API. For example, a full user gets "L3 (v&lt;version&gt; - Android
	/// Vulkan)" on Vulkan.
	/// </summary>
	public void AtualizaTextoColaboradorEntrada()
	{
		try
		{
			if(ProtonConstantes.usuarioCompleto())
			{
				txtColaborador.text = "L3";
			}
			else if(ProtonConstantes.usuarioEarlyAccessAndroid())
			{
				txtColaborador.text = "L2";
			}
			else if(ProtonConstantes.usuarioAnual())
			{
				txtColaborador.text = "A19";
			}
			else if(ProtonConstantes.usuarioSemAds())
			{
				txtColaborador.text = "L1";
			}
			else
			{
				txtColaborador.text = "L0";
			}
		}catch
		{
		}
		
		txtColaborador.text = txtColaborador.text + " (v" + Application.version + " - Android  " + SystemInfo.graphicsDeviceType.ToString() + ")";
	}
	
	/// <summary>
	/// CyveviaPrefs returns the default "zzz" when no entrypoint is stored, and that disables
	/// continue; so does loadSaveGame being 1. The ban check runs as a coroutine on this object, so
	/// it stops if the menu is destroyed.
	/// </summary>
	void Start () 
	{
		if(CyveviaPrefs.GetString("entrypoint","zzz").Equals("zzz"))
		{
			btContinuarJogoBotao.interactable = false;
		}
		
		if(CyveviaPrefs.GetInt("loadSaveGame",0) == 1)
		{
			btContinuarJogoBotao.interactable = false;
		}

		tgSystemInfo.isOn = MEPCONTROL.mostrarSystemInfo;

		AtualizaTextoColaboradorEntrada();

		if(qtdeRuns > 1)
		{
			CyveviaPrefs.SaveNow();
		}

		StartCoroutine(ProtonConstantes.ChecaBan(PrefCrypt.GetString("u")));

		CarregaPreload();
	}
	
	public void CarregarSaveGamme()
	{
		try
		{
			SalvaEstadoBotoesEntrada();
			SceneManager.LoadScene("cenaSavegames",LoadSceneMode.Single);
		}catch
		{
			AtivaBSODOBB();
		}
	}
	
	/// <summary>
	/// Loads the preload scene additively and in the background only while cyveviaRootPreload has
	/// no instance, so returning to the menu does not stack copies.
	/// </summary>
	private void CarregaPreload()
	{
		if(cyveviaRootPreload.instancia == null)
		{
			SceneManager.LoadSceneAsync("XXPCPRELOAD", LoadSceneMode.Additive);
		}
	}
	
	public void clicouTelaSenha()
	{
		SceneManager.LoadScene("cenaSenha");
	}
	
	public void clicouDownloadPC()
	{
		if (MEPCONTROL.ehRodoviario)
		{
			Application.OpenURL(ProtonConstantes.siteAjudaRodoviario);
		}else{
			Application.OpenURL(ProtonConstantes.siteAjudaUrbano);
		}
	}
	
	/// <summary>
	/// Awake runs before Start, so the language, toggles and first-run preset are ready before
	/// Start reads prefs.
	/// </summary>
	public void Awake()
	{
		CYVEVIACanvasStart.instance = this;
		
		qtdeRuns++;
		
		// Keeps the device screen from dimming while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		string localFileCheck = Application.persistentDataPath + "/firstrun.check";
		
		// First-run detection relies on a marker file in persistentDataPath. The preset is applied
		// only if the file now exists; if it cannot be created, setup is skipped and tried again
		// on the next launch.
		if(!File.Exists(localFileCheck))
		{
			try
			{
				File.Create(localFileCheck).Dispose();
			}catch
			{
			}
			
			if(File.Exists(localFileCheck))
			{
				ConfiguraPelaPrimeiraVez();
			}
		}
		
		// Read before any dialog can show, because every bilingual message picks its text from
		// this flag.
		ehEng = CyveviaPrefs.GetString("idioma","en-US").Equals("en-US");
		
		CarregaConfig();
		
		// The quality preset buttons are always hidden when the menu opens.
		btBaixo.SetActive(false);
		btMedio.SetActive(false);
		btAlto.SetActive(false);
		btUltra.SetActive(false);
		
		if(liberarMods)
		{
			btIniciarJogoGrande.SetActive(false);
			btIniciarJogoPequeno.SetActive(true);
			btJogarComMods.SetActive(true);
		}
		else
		{
			btIniciarJogoPequeno.SetActive(false);
			btJogarComMods.SetActive(false);

			btIniciarJogoGrande.SetActive(true);
		}
		
		// Restores the group: the flag is set false and then flipped by MostraEscondeBotoes. That
		// shows the group, applies the open color and writes 1 back.
		mostrarBotoesOpcoesEntrada = CyveviaPrefs.GetInt("mostrarBotoesOpcoesEntrada",0) == 1;
		if(mostrarBotoesOpcoesEntrada)
		{
			mostrarBotoesOpcoesEntrada = false;
			MostraEscondeBotoes();
		}
	}
	
	/// <summary>
	/// The language must be stored before scene 0 reloads, because Awake reads "idioma" from
	/// CyveviaPrefs, not from the static field.
	/// </summary>
	private void ChamaEGravaTraducao(string linguagemNova)
	{
		CYVEVIACanvasEntrada_Translate.linguagemDoJogo = linguagemNova;
		CyveviaPrefs.SetString("idioma",CYVEVIACanvasEntrada_Translate.linguagemDoJogo);
		
		SceneManager.LoadScene(0);
	}
	
	public void TraduzPortugues()
	{
		ChamaEGravaTraducao("pt-BR");
	}
	
	public void TraduzIngles()
	{
		ChamaEGravaTraducao("en-US");
	}
	
	public void TraduzEspanhol()
	{
		ChamaEGravaTraducao("es-ES");
	}
	
	/// <summary>
	/// Runs on every scene change away from this menu. It saves the toggles and frame settings
	/// again and clears the instance so no stale reference remains.
	/// </summary>
	void OnDestroy()
	{
		SalvaConfig();
		
		CYVEVIACanvasStart.instance = null;
	}
}
