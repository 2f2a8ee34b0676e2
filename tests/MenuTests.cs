/*
 * Drives the start menu through the host: each test starts the menu scene, types button names,
 * answers and toggle settings as input lines, then checks the stored settings through Pref, the
 * logged lines in Debug.history and the fields of the current CYVEVIACanvasStart. A scene change
 * that the host does not perform shows up as a log line naming the scene as not held, so Logged
 * stands in for the check that a button asked for that scene. Static flags such as
 * jaMostrouMsgRestauracao, the purchases and the ban list are reset by the base class before each
 * test, and some tests reset them again in the middle.
 */
using System.IO;
using UnityEngine;
using XenStudio.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// The cast holds only while the start menu is the current screen; after a button that changes
    /// the screen, a fresh Host.Start("0") is needed before Menu is read again, or the cast throws.
    /// </summary>
    static CYVEVIACanvasStart Menu => (CYVEVIACanvasStart)Host.screen;

    [Fact]
    public void FirstLaunchWritesTheDefaultsOnce()
    {
        // The first start finds no firstrun.check, writes it and then writes the defaults, maxFPS
        // 30 and usarReflexos 1.
        Host.Start("0");
        Assert.True(File.Exists(folder + "/firstrun.check"));
        Assert.Equal(("30", "1"), (Pref("maxFPS"), Pref("usarReflexos")));
        Pref("maxFPS", 60);
        // The second start sees the marker file, so the 60 set in between survives instead of
        // being put back to 30; the settings file holds one key=value line each.
        Host.Start("0");
        Assert.Equal("60", Pref("maxFPS"));
        Assert.Contains("maxFPS=60", File.ReadAllLines(folder + "/cyveviaprefs.cfg"));
    }

    [Fact]
    public void PresetsWriteTheirValuesAndUltraExtrasOnlyOnConfirm()
    {
        Installed();
        Host.Start("0");
        // Each preset sets the visible distance and the quality level together, for example
        // OpcoesMedias gives 400 and level 5, while OpcoesUltraLeves gives 100 and level 1.
        foreach (var (preset, distance, quality) in new[]
        {
            ("OpcoesUltraLeves", "100", 1), ("OpcoesMotoG1", "200", 5), ("OpcoesMotoG1Leve", "150", 2),
            ("OpcoesBaixas", "150", 2), ("OpcoesMedias", "400", 5), ("OpcoesAltas", "999", 5),
        })
        {
            Type(preset);
            Assert.Equal((distance, quality), (Pref("distanciaVisivel"), QualitySettings.GetQualityLevel()));
        }
        // The line after OpcoesUltra answers its question: "1" gives distance 900, water 1 and
        // terrain distances 250 and 500, while "2" gives distance 1200, water 2 and ambient
        // occlusion on.
        Type("OpcoesUltra", "1");
        Assert.Equal(("900", "1", "250", "500"), (Pref("distanciaVisivel"), Pref("agua"), Pref("terrDetailDist"), Pref("terrTreeDist")));
        Type("OpcoesUltra", "2");
        Assert.Equal(("1200", "2", "1"), (Pref("distanciaVisivel"), Pref("agua"), Pref("usarAO")));
    }

    [Fact]
    public void NightAndLocalTimeExcludeEachOtherAndAreSavedOnLeaving()
    {
        Installed();
        Pref("jogarANoite", 1);
        Pref("jogarTempoLocal", 1);
        Pref("tipoAmbiente", 1);
        Pref("maxFPS", 60);
        Host.Start("0");
        // Both flags are stored as 1, yet the menu turns on only one of them, so the two toggles
        // never end up equal.
        Assert.NotEqual(Menu.jogarANoite.isOn, Menu.jogarTempoLocal.isOn);
        Assert.True(Menu.jogarTempoLocal.gameObject.activeSelf);
        Type("jogarANoite on");
        Assert.False(Menu.jogarTempoLocal.isOn);
        // Turning one toggle on turns the other off; jogarComChuva is saved under the key
        // tahChovendo.
        Type("jogarTempoLocal on", "jogarComChuva on");
        Assert.False(Menu.jogarANoite.isOn);
        Type("IniciarJogo");
        Assert.Equal(("0", "1", "1"), (Pref("jogarANoite"), Pref("jogarTempoLocal"), Pref("tahChovendo")));
        // maxFPS 60 gives a fixed step of 0.02 s; with the default of 30 the step is 0.0334 s,
        // about 1/30 rounded up.
        Assert.Equal((60, 0.02f), (Application.targetFrameRate, Time.fixedDeltaTime));
    }

    [Fact]
    public void LocalTimeIsHiddenAndClearedUnlessTipoAmbienteIsOne()
    {
        Installed();
        Pref("jogarTempoLocal", 1);
        Host.Start("0");
        // With tipoAmbiente unset the local-time toggle is hidden, and leaving writes it as 0 even
        // though 1 was stored.
        Assert.False(Menu.jogarTempoLocal.gameObject.activeSelf);
        Type("IniciarJogo");
        Assert.Equal("0", Pref("jogarTempoLocal"));
        Assert.Equal((30, 0.0334f), (Application.targetFrameRate, Time.fixedDeltaTime));
    }

    [Fact]
    public void OptionsGroupIsRememberedAtTheNextMenuLoad()
    {
        Host.Start("0");
        Assert.False(Menu.grupoBotoesUIEntrada.activeSelf);
        // The toggle's state is read back at the next menu load; once the game is started, the
        // stored flag reads 0 again.
        Type("MostraEscondeBotoes");
        Host.Start("0");
        Assert.True(Menu.grupoBotoesUIEntrada.activeSelf);
        Type("IniciarJogo");
        Assert.Equal("0", Pref("mostrarBotoesOpcoesEntrada"));
    }

    [Fact]
    public void NewGameShowsTheCompatibilityNoticeUntilItIsTurnedOff()
    {
        Host.Start("0");
        Type("IniciarJogo");
        // The first new game asks for the notice scene; with mostrarAvisoDeCompatibilidade at 0 it
        // goes straight to the bus list.
        Assert.True(Logged("'avisoCompatibilidade' is not held"));
        Pref("mostrarAvisoDeCompatibilidade", 0);
        Type("IniciarJogo");
        Assert.Equal("cenaEscolhaOnibus", Screen);
    }

    [Fact]
    public void ContinueNeedsASavedRouteAndNoPendingSavedGame()
    {
        Host.Start("0");
        // Continue needs both entrypoint and mapa stored, and is off again while loadSaveGame is
        // 1.
        Assert.False(Menu.btContinuarJogoBotao.interactable);
        Pref("entrypoint", "1");
        Pref("mapa", "Longeee");
        Host.Start("0");
        Assert.True(Menu.btContinuarJogoBotao.interactable);
        Pref("loadSaveGame", 1);
        Host.Start("0");
        Assert.False(Menu.btContinuarJogoBotao.interactable);
        // Loading the saved game asks for the stored map's scene and clears loadSaveGame back to
        // 0.
        Type("IniciarJogoSalvo");
        Assert.True(Logged("'Longeee' is not held"));
        Assert.Equal("0", Pref("loadSaveGame"));
    }

    [Fact]
    public void ButtonsLoadTheirScenes()
    {
        Host.Start("0");
        foreach (var (button, scene) in new[]
        {
            ("botaoMods", "cenaMods"), ("botaoExtras", "op extras"), ("botaoExtras2", "op extras 2"), ("clicouSobre", "cenaAgradecimentos"),
            ("clicouOpcoesSom", "op som"), ("clicouOpcoesJogo", "op jogo"), ("clicouOpcoesGraficos", "op graficos"), ("clicouTelaSenha", "cenaSenha"),
        })
        {
            Type(button);
            Assert.True(Logged("'" + scene + "' is not held"));
        }
        // This button switches the host screen itself, so the menu is started again before the
        // next button is typed.
        Type("CarregarSaveGamme");
        Assert.Equal("cenaCarregaSavegames", Screen);
        Host.Start("0");
        Type("botaoIniciarJogoMods");
        Assert.Equal("cenaEscolhaOnibusMod", Screen);
    }

    [Fact]
    public void ResetWipesBothStoresOnlyOnConfirm()
    {
        Host.Start("0");
        Pref("mapa", "Longeee");
        Pref("maxFPS", 60);
        PlayerPrefs.SetInt("temp_japediuasenha", 1);
        // The answer "1" leaves every setting as it was; only "2" wipes both the CyveviaPrefs
        // store and PlayerPrefs.
        Type("ClicouResetaPreferencias", "1");
        Assert.Equal("60", Pref("maxFPS"));
        var before = Menu;
        Type("ClicouResetaPreferencias", "2");
        // mapa is gone, maxFPS reads the default 30 rather than null, and the menu is a new
        // object, so the wipe is followed by a reload.
        Assert.Equal((null, "30", 0), (Pref("mapa"), Pref("maxFPS"), PlayerPrefs.GetInt("temp_japediuasenha")));
        Assert.NotSame(before, Menu);
    }

    [Fact]
    public void LanguageIsStoredAndTheMenuReloadsInIt()
    {
        Host.Start("0");
        // ClicouResetaPreferencias only opens its question here, so that the logged text shows
        // which language the menu now speaks.
        Type("TraduzPortugues", "ClicouResetaPreferencias");
        Assert.Equal(("pt-BR", "pt-BR"), (Pref("idioma"), CYVEVIACanvasEntrada_Translate.linguagemDoJogo));
        Assert.True(Logged("Tem certeza"));
        Type("TraduzIngles", "ClicouResetaPreferencias");
        Assert.True(Logged("Are you sure"));
    }

    [Fact]
    public void SupporterLabelShowsTheHighestItemBought()
    {
        Host.Start("0");
        // With nothing bought the label starts with L0; 1.0 is Application.version and Null is the
        // stub's graphics device type.
        Assert.Equal("L0 (v1.0 - Android  Null)", Menu.txtColaborador.text);
        // Each item added must take over the label, so the ranking traced here is L1 below A19,
        // A19 below L2 and L2 below L3.
        foreach (string item in new[] { "L1", "A19", "L2", "L3" })
        {
            Stores.Loja.comprados.Add(item);
            Type("AtualizaTextoColaboradorEntrada");
            Assert.StartsWith(item + " (v", Menu.txtColaborador.text);
        }
    }

    [Fact]
    public void RestorationMessageOnceARunAndNeverAfterItsSecondButton()
    {
        Host.Start("0");
        // Argument 1 never opens the box; argument 2 opens it once a run, and answering "1" keeps
        // it shut until the flag is reset.
        Type("MostraMsgPraPedirASenha 1");
        Assert.False(Logged("Message box"));
        Type("MostraMsgPraPedirASenha 2");
        Assert.True(EasyMessageBox.isOpen);
        Type("1");
        Debug.history.Clear();
        Type("MostraMsgPraPedirASenha 2");
        Assert.False(Logged("Message box"));
        CYVEVIACanvasStart.jaMostrouMsgRestauracao = false;
        // Answering "2" keeps the box shut even after the run flag is cleared again.
        Type("MostraMsgPraPedirASenha 2", "2");
        CYVEVIACanvasStart.jaMostrouMsgRestauracao = false;
        Debug.history.Clear();
        Type("MostraMsgPraPedirASenha 2");
        Assert.False(Logged("Message box"));
    }

    [Fact]
    public void LinksByBuildSponsorSystemInfoAndQuit()
    {
        Host.Start("0");
        Type("clicouFace", "clicouYouTube", "clicouDownloadPC", "botaoAjudaTeclado");
        foreach (string url in new[] { ProtonConstantes.faceUrbano, ProtonConstantes.youtubeUrbano, ProtonConstantes.siteAjudaUrbano, "atalhos-de-teclado" })
            Assert.True(Logged(url));
        // In the intercity build the same buttons log the intercity addresses.
        MEPCONTROL.ehRodoviario = true;
        Type("clicouFace", "clicouYouTube", "clicouDownloadPC");
        foreach (string url in new[] { ProtonConstantes.faceRodoviario, ProtonConstantes.youtubeRodoviario, ProtonConstantes.siteAjudaRodoviario })
            Assert.True(Logged(url));
        Type("tgSystemInfo on");
        Assert.True(MEPCONTROL.mostrarSystemInfo);
        Type("botaoPatrocinar");
        Assert.Equal("cenaComprasAntes1", Screen);
        Host.Start("0");
        Type("FechaJogo");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void StartLoadsThePreloadOnceAndEndsTheGameForABannedUser()
    {
        // An empty user name is in the ban list, yet the first start neither quits nor skips the
        // preload scene, so an empty name is not checked against the list.
        ServidorBan.banidos.Add("");
        Host.Start("0");
        Assert.True(Logged("'XXPCPRELOAD'"));
        Assert.False(Application.hasQuit);
        // With a preload object already in place, the next start asks for no preload scene; only a
        // stored name that is in the list ends the game.
        new GameObject("preload").AddComponent<cyveviaRootPreload>();
        PlayerPrefs.SetString("u", "joao");
        Debug.history.Clear();
        Host.Start("0");
        Assert.False(Logged("'XXPCPRELOAD'") || Application.hasQuit);
        ServidorBan.banidos.Add("joao");
        Host.Start("0");
        Assert.True(Application.hasQuit);
    }
}
