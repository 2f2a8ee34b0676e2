/*
 * Walks the selection chain, from the bus list through the skin screens and the map list to the
 * route list, each opened by a LOAD scene name. Each test checks how a screen builds its list from
 * the build flags and the stored settings, how it restores earlier choices, and what its confirm
 * and Escape keys store and which scene they go to next. ArrowsWrap from the base class expects
 * the list to stand at index 0, so tests select item 0 first where a saved choice would place the
 * list elsewhere.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests : Play
{
    /// <summary>
    /// The host scene names for the five screens; the number after LOAD follows the order of the
    /// chain.
    /// </summary>
    const string Buses = "LOAD1_cenaEscolhaOnibus", Mods = "LOAD1_cenaEscolhaOnibusMod", Skins = "LOAD2_cenaEscolhaSkin",
        Folder = "LOAD2_cenaEscolhaSkinPasta", Maps = "LOAD3_cenaEscolhaMapa", Routes = "LOAD4_cenaEscolhaLinha";

    [Fact]
    public void BusListByBuildWithTheSavedChoiceAndWrappingArrows()
    {
        // The saved index 3 picks t07 out of the 14 buses of the full urban build.
        Pref("listaOnibusItem", 3);
        var screen = Open<cenaEscolhaOnibus>(Buses);
        Assert.Equal(("t07", "imgsBus/t07", 14), (screen.textoDaListaBus.text, screen.imgDoBus.texture.name, screen.listaEscolhaBus.options.Count));
        Type("listaEscolhaBus 0");
        ArrowsWrap(screen.listaEscolhaBus);
        Type("Escape");
        Assert.Equal("CYVEVIACanvasStart", Screen);
        // Each build has its own list: lite holds 2 buses starting with pbc, the dev list 17
        // starting with Mi3UDA, and intercity 4 starting with ID770.
        foreach (var (lite, dev, intercity, count, first) in new[] { (true, false, false, 2, "pbc"), (false, true, false, 17, "Mi3UDA"), (false, false, true, 4, "ID770") })
        {
            (MEPCONTROL.ehVersaoLite, MEPCONTROL.usarOnibusDev, MEPCONTROL.ehRodoviario) = (lite, dev, intercity);
            screen = Open<cenaEscolhaOnibus>(Buses);
            Assert.Equal((count, first), (screen.listaEscolhaBus.options.Count, screen.listaEscolhaBus.options[0].text));
        }
    }

    [Fact]
    public void BusOptionsAreRestoredTheClutchForcedOffAndLockNoticesHiddenForL2OrLite()
    {
        Pref("usarCambioManual", 1);
        Pref("usarEmbreagem", 1);
        Pref("otimizarF1", 0);
        var screen = Open<cenaEscolhaOnibus>(Buses);
        // Although the clutch is stored as 1, it comes back off and hidden, while the manual
        // gearbox is restored.
        Assert.Equal((true, false, false, false), (screen.usarCambioManual.isOn, screen.usarVersaoLite.isOn, screen.usarEmbreagem.isOn, screen.usarEmbreagem.gameObject.activeSelf));
        Assert.True(screen.avisosBusoesBloqueados[0].activeSelf);
        Type("Return");
        // Confirming writes the clutch as 0 and the parking brake as 1, even though neither was
        // chosen on this screen.
        Assert.Equal(("1", "0", "0", "1"), (Pref("usarCambioManual"), Pref("usarEmbreagem"), Pref("otimizarF1"), Pref("freioEstacionamento")));
        Stores.Loja.comprados.Add("L2");
        // The locked-bus notice disappears once L2 is bought, and in the lite build even with
        // nothing bought.
        Assert.False(Open<cenaEscolhaOnibus>(Buses).avisosBusoesBloqueados[0].activeSelf);
        Stores.Loja.comprados.Clear();
        MEPCONTROL.ehVersaoLite = true;
        Assert.False(Open<cenaEscolhaOnibus>(Buses).avisosBusoesBloqueados[0].activeSelf);
    }

    [Fact]
    public void BusConfirmSavesAndOpensTheSkinScreenOfTheLastSource()
    {
        Open<cenaEscolhaOnibus>(Buses);
        // Index 2 is Mi2U11; the artist button logs its page, and confirming marks the bus as not
        // a mod.
        Type("listaEscolhaBus 2", "usarPlacas on", "ClicouPaginaArtista3D", "Return");
        Assert.True(Logged("studio-alpha.example"));
        Assert.Equal(("Mi2U11", "1", "0"), (Pref("bus"), Pref("usarPlacas"), Pref("usarModBus")));
        Assert.Equal("cenaEscolhaSkin", Screen);
        // With usarSkinEmbutida at 0, confirm goes to the folder skin screen instead of the
        // built-in one.
        Pref("usarSkinEmbutida", 0);
        Open<cenaEscolhaOnibus>(Buses);
        Type("Return");
        Assert.Equal("cenaEscolhaSkinPasta", Screen);
        Open<cenaEscolhaOnibus>(Buses);
        Type("botaoPatrocinar");
        Assert.Equal("cenaComprasAntes1", Screen);
    }

    [Fact]
    public void ModFolderIsMadeAndItsIniFilesListed()
    {
        var screen = Open<cenaEscolhaOnibusMod>(Mods);
        // Opening the screen creates the mod folder and shows its path.
        Assert.True(Directory.Exists(ProtonPaths.pastaModsBuses));
        Assert.Equal(ProtonPaths.pastaModsBuses, screen.txtPasta.text);
        Assert.Empty(screen.listaEscolhaBus.options);
        File.WriteAllText(ProtonPaths.pastaModsBuses + "a.ini", "");
        File.WriteAllText(ProtonPaths.pastaModsBuses + "b.ini", "");
        File.WriteAllText(ProtonPaths.pastaModsBuses + "leia.txt", "");
        Type("clicouAtualizaListaDaPasta");
        // Only .ini files are listed, so leia.txt is left out; the names are sorted first because
        // the order of the folder listing is not fixed.
        Assert.Equal(new[] { "a.ini", "b.ini" }, screen.listaEscolhaBus.options.Select(o => o.text).Order());
        ArrowsWrap(screen.listaEscolhaBus);
        Type("clicouAjuda");
        Assert.True(Logged(ProtonConstantes.urlSiteModsU));
    }

    [Fact]
    public void ModConfirmSavesTheModOrKeepsTheBusWhenTheListIsEmpty()
    {
        Open<cenaEscolhaOnibusMod>(Mods);
        // With the list empty, confirm still asks for the mod skin scene but writes neither key.
        Type("Return");
        Assert.True(Logged("'LOAD2_cenaEscolhaSkinMod'"));
        Assert.Equal((null, null), (Pref("onibusDaPasta"), Pref("usarModBus")));
        File.WriteAllText(ProtonPaths.pastaModsBuses + "a.ini", "");
        Open<cenaEscolhaOnibusMod>(Mods);
        Type("usarCambioManual on", "Return");
        // The gearbox toggle is saved together with the mod.
        Assert.Equal(("a.ini", "1", "1"), (Pref("onibusDaPasta"), Pref("usarModBus"), Pref("usarCambioManual")));
    }

    [Fact]
    public void BuiltInSkinsOfTheSavedBusWithTheSavedChoice()
    {
        Pref("bus", "PAR1200");
        Pref("listaSkinItem", 2);
        var screen = Open<cenaEscolhaSkin>(Skins);
        // PAR1200 has 36 built-in skins, and the saved index 2 previews Asas.
        Assert.Equal((36, "onibus/PAR1200/skins/Asas"), (screen.listaEscolhaSkin.options.Count, screen.imgSkin.texture.name));
        Type("listaEscolhaSkin 0");
        ArrowsWrap(screen.listaEscolhaSkin);
        Pref("bus", "visstaHI");
        Assert.Equal("Branco", Open<cenaEscolhaSkin>(Skins).textoNomeSkin.text);
    }

    [Fact]
    public void BuiltInSkinConfirmAndTheFolderButton()
    {
        Pref("bus", "ID770");
        Open<cenaEscolhaSkin>(Skins);
        // For ID770 index 1 is Asas; confirming marks the skin as built in and goes on to the map
        // list.
        Type("listaEscolhaSkin 1", "Return");
        Assert.Equal(("Asas", "1", "cenaEscolhaMapa"), (Pref("skin"), Pref("usarSkinEmbutida"), Screen));
        Open<cenaEscolhaSkin>(Skins);
        Type("clicouCenaSkinDaPasta");
        Assert.Equal("cenaEscolhaSkinPasta", Screen);
    }

    [Fact]
    public void FolderSkinsListJpgThenPngAndPreviewTheFile()
    {
        var screen = Open<cenaEscolhaSkinPasta>(Folder);
        string skins = folder + "/skins/pbc/";
        // With no bus stored the screen uses pbc and creates skins/pbc.
        Assert.True(Directory.Exists(skins));
        File.WriteAllBytes(skins + "a.png", Png(2));
        File.WriteAllBytes(skins + "b.jpg", Png(3));
        Type("clicouAtualizaSkinsDaPasta");
        // .jpg files come before .png ones whatever their names, and the first entry is previewed,
        // here b.jpg with width 3.
        Assert.Equal(new[] { "b.jpg", "a.png" }, screen.listaEscolhaSkin.options.Select(o => o.text));
        Assert.Equal(3, screen.imgSkin.texture.width);
        ArrowsWrap(screen.listaEscolhaSkin);
    }

    [Fact]
    public void GalleryImageIsSavedAsANewPngListedAndShown()
    {
        var screen = Open<cenaEscolhaSkinPasta>(Folder);
        File.WriteAllBytes(folder + "/foto.png", Png(5));
        // The line after the button is the chosen file; it is copied into the bus's skin folder as
        // the only .png there, listed first and previewed.
        Type("clicouPegarDaGaleria", folder + "/foto.png");
        string saved = Path.GetFileName(Directory.GetFiles(folder + "/skins/pbc/", "*.png").Single());
        Assert.Equal((saved, saved, 5), (screen.listaEscolhaSkin.options[0].text, screen.textoNomeSkin.text, screen.imgSkin.texture.width));
    }

    [Fact]
    public void FolderSkinConfirmAndTheBuiltInButton()
    {
        Directory.CreateDirectory(folder + "/skins/pbc");
        File.WriteAllBytes(folder + "/skins/pbc/x.png", Png(1));
        Open<cenaEscolhaSkinPasta>(Folder);
        Type("Return");
        // The only file in the folder is selected on opening, so confirm stores it and marks the
        // skin as a folder one.
        Assert.Equal(("x.png", "0", "cenaEscolhaMapa"), (Pref("skinDaPasta"), Pref("usarSkinEmbutida"), Screen));
        Open<cenaEscolhaSkinPasta>(Folder);
        Type("clicouCenaSkinEmbutida");
        Assert.Equal("cenaEscolhaSkin", Screen);
    }

    [Fact]
    public void DemoBusStandsStrippedAtTheSpotTurningInItsSavedSkinThenPreviewsTheChosenFile()
    {
        Pref("bus", "t07");
        Directory.CreateDirectory(folder + "/skins/t07");
        File.WriteAllBytes(folder + "/skins/t07/a.png", Png(2));
        File.WriteAllBytes(folder + "/skins/t07/b.png", Png(3));
        var screen = Open<cenaEscolhaSkinPasta>(Folder);
        var spin = screen.localDoBusaoDemonstracao.rotation;
        // One frame places the stored bus t07 under the demonstration spot and turns the spot.
        Type("wait 1");
        var bus = GameObject.Find("t07");
        Assert.Same(screen.localDoBusaoDemonstracao, bus.transform.parent);
        // A missing component or object converts to false, so all three must be gone: no vehicle
        // controller, no rigid body and no meshF1.
        Assert.False(bus.GetComponent<EVP.VehicleController>() || bus.GetComponent<Rigidbody>() || GameObject.Find("meshF1"));
        Assert.NotEqual(spin, screen.localDoBusaoDemonstracao.rotation);
        var body = bus.GetComponent<Renderer>().material;
        // No folder skin is stored yet, so the bus shows its built-in default from Resources.
        Assert.Equal("onibus/t07/skins/default", body.mainTexture.name);
        // RightArrow moves from a.png to b.png, whose width of 3 and the Standard shader show it
        // painted on the demo bus.
        Type("RightArrow");
        Assert.Equal((3, "Standard"), (body.mainTexture.width, body.shader.name));
    }

    [Fact]
    public void MapsByBuildWithPreviewAndRestoredToggles()
    {
        Pref("usarDetalhesExtras1", 1);
        Pref("usarModsDeSkinsNoTrafego", 1);
        var screen = Open<cenaEscolhaMapa>(Maps);
        // The full urban build lists 14 maps and previews the first, Aricanduva.
        Assert.Equal((14, "imgsMapas/Aricanduva"), (screen.listaEscolhaMapa.options.Count, screen.imgDemoMapa.texture.name));
        // The custom-skins toggle is restored from usarModsDeSkinsNoTrafego but can only be
        // changed while the map skins toggle is on.
        Assert.Equal((true, false, true, false), (screen.usarDetalhesExtras.isOn, screen.usarSkinsDoMapa.isOn, screen.usarSkinsPersonalizadas.isOn, screen.usarSkinsPersonalizadas.interactable));
        Type("usarSkinsDoMapa on");
        Assert.True(screen.usarSkinsPersonalizadas.interactable);
        ArrowsWrap(screen.listaEscolhaMapa);
        MEPCONTROL.ehVersaoLite = true;
        // The lite build has one map and the intercity build starts at Ubeta.
        Assert.Single(Open<cenaEscolhaMapa>(Maps).listaEscolhaMapa.options);
        MEPCONTROL.ehRodoviario = true;
        Assert.Equal("Ubeta", Open<cenaEscolhaMapa>(Maps).txtEscolhaMapa.text);
    }

    [Fact]
    public void MapConfirmSavesAndEscapeGoesBackToTheSkinScreenOfTheBusSource()
    {
        Open<cenaEscolhaMapa>(Maps);
        Type("listaEscolhaMapa 3", "usarSkinsDoMapa on", "Return");
        // Index 3 is Longeee; the untouched extra-details toggle is stored as 0.
        Assert.Equal(("Longeee", "1", "0", "cenaEscolhaLinha"), (Pref("mapa"), Pref("usarSkinsDoMapa"), Pref("usarDetalhesExtras1"), Screen));
        Open<cenaEscolhaMapa>(Maps);
        // Escape goes back to the built-in skin screen, or to the mod skin scene once usarModBus
        // is 1.
        Type("Escape");
        Assert.Equal("cenaEscolhaSkin", Screen);
        Pref("usarModBus", 1);
        Open<cenaEscolhaMapa>(Maps);
        Type("Escape");
        Assert.True(Logged("'LOAD2_cenaEscolhaSkinMod'"));
    }

    [Fact]
    public void RoutesOfTheSavedMapByBuild()
    {
        Pref("mapa", "Polo Industrial");
        var screen = Open<cenaEscolhaLinha>(Routes);
        // Polo Industrial has 10 routes, previewed from the first, 1 TP.
        Assert.Equal((10, "imgsLinhas/Polo Industrial/1 TP"), (screen.listaEscolhaLinha.options.Count, screen.imgDemoLinha.texture.name));
        ArrowsWrap(screen.listaEscolhaLinha);
        Pref("mapa", "RT28");
        Assert.Equal("imgsLinhas/RT28/TREINAMENTO", Open<cenaEscolhaLinha>(Routes).imgDemoLinha.texture.name);
        MEPCONTROL.ehRodoviario = true;
        // An urban map has no routes in the intercity build, while Ubeta there has 13.
        Assert.Empty(Open<cenaEscolhaLinha>(Routes).listaEscolhaLinha.options);
        Pref("mapa", "Ubeta");
        Assert.Equal(13, Open<cenaEscolhaLinha>(Routes).listaEscolhaLinha.options.Count);
    }

    [Fact]
    public void RouteConfirmSavesTheEntrypointAndItsTileThenLoadsTheMap()
    {
        Pref("mapa", "AricanduvaHD");
        Open<cenaEscolhaLinha>(Routes);
        Type("listaEscolhaLinha 18", "Return");
        // Route 18 of AricanduvaHD is 880 TP, whose tile is stored as -3x2 before the map's scene
        // is asked for.
        Assert.Equal(("880 TP", "-3x2"), (Pref("entrypoint"), Pref("tileQueTemOEntryPoint")));
        Assert.True(Logged("'AricanduvaHD' is not held"));
        Open<cenaEscolhaLinha>(Routes);
        Type("Escape");
        Assert.Equal("cenaEscolhaMapa", Screen);
    }

    [Fact]
    public void RouteTilesIncludeNegativeOnesAndDefaultToOrigin()
    {
        foreach (var (map, route, tile, intercity) in new[]
        {
            ("Aricanduva", 20, "-7x-6", false), ("Aricanduva", 1, "0x1", false), ("Ubeta", 1, "0x2", true), ("Ubeta", 4, "-2x1", true), ("Longeee", 0, "0x0", false),
        })
        {
            MEPCONTROL.ehRodoviario = intercity;
            Pref("mapa", map);
            Open<cenaEscolhaLinha>(Routes);
            // SalvaLinhaEVaiproMapa stores the same values as confirming with Return.
            Type("listaEscolhaLinha " + route, "SalvaLinhaEVaiproMapa");
            Assert.Equal(tile, Pref("tileQueTemOEntryPoint"));
        }
    }
}
