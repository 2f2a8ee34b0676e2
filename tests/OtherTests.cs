/*
 * Covers the screens outside the selection chain: the saved-game slots, the support screen with
 * its timed slides and store request, the skin loader that paints a bus from Resources or from the
 * skins folder, and the persistence of CyveviaPrefs. Each test opens its scene through the host,
 * types input lines and reads back prefs, log lines, textures and materials.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherTests : Play
{
    [Fact]
    public void SavedGameSlotLoadsItsMapAndAMissingFileOrMapLoadsNothing()
    {
        Directory.CreateDirectory(folder + "/savegames");
        // Slot 3 names a map, slot 4 has no map key and slot 5 has no file at all.
        File.WriteAllText(folder + "/savegames/3.txt", "[savegame]\nmapa = Longeee\n");
        File.WriteAllText(folder + "/savegames/4.txt", "[savegame]\n");
        Open<cenaCarregaSavegames>("cenaSavegames");
        Type("CarregaSavegame 4", "CarregaSavegame 5");
        // Neither failing slot touches the stored map or leaves the savegame screen.
        Assert.True(Logged("Mapa inexistente") && Logged("Savegame inexistente"));
        Assert.Equal((null, "cenaCarregaSavegames"), (Pref("mapa"), Screen));
        Type("CarregaSavegame 3");
        // A good slot stores its map, turns loadSaveGame on and keeps the file name with its .txt
        // extension.
        Assert.Equal(("Longeee", "1", "3.txt"), (Pref("mapa"), Pref("loadSaveGame"), Pref("arqSaveGame")));
        Assert.True(Logged("'Longeee' is not held"));
        Type("ClicouVoltar");
        Assert.Equal("CYVEVIACanvasStart", Screen);
    }

    [Fact]
    public void SupportScreenSlidesInTheStoredLanguageThenAsksTheStoreUnpaid()
    {
        var screen = Open<cenaComprasAntes1>("cenaComprasAntes1");
        Assert.Equal("I agree, I love this and wanna donate!", screen.textoColaborar.text);
        // After the waits the second slide's text and image are shown, and then the screen asks
        // the store for L3, which fails because the test user has paid nothing.
        Type("wait 5");
        Assert.Equal(("txtENG 2", "blank slide 2"), (screen.textoAviso.text, screen.img.texture.name));
        Type("wait 45");
        Assert.True(Logged("purchase of L3 did not go through"));
        Assert.False(ProtonConstantes.usuarioCompleto());
        Pref("idioma", "pt-BR");
        screen = Open<cenaComprasAntes1>("cenaComprasAntes1");
        Type("wait 5");
        // In Portuguese the agree button's text is empty and the slides come from the Portuguese
        // set.
        Assert.Equal(("", "txtPTB 2"), (screen.textoColaborar.text, screen.textoAviso.text));
    }

    [Fact]
    public void LiteSupportShowsTheSiteMessageWhoseOkGoesBackToTheMenu()
    {
        Open<cenaComprasAntes1>("cenaComprasAntes1");
        Type("clicouColaborar");
        Assert.False(Logged("Message box"));
        MEPCONTROL.ehVersaoLite = true;
        // Only the lite build shows the message box; answering "1" closes it and returns to the
        // start menu.
        Type("clicouColaborar", "1");
        Assert.True(Logged("www.pelmevex.com.br"));
        Assert.Equal("CYVEVIACanvasStart", Screen);
    }

    /// <summary>
    /// The material of the part named pbc in the loaded bus scene.
    /// </summary>
    static Material Body => GameObject.Find("pbc").GetComponent<Renderer>().material;

    [Fact]
    public void BusSkinFromResourcesOrTheFolderWithTrailerByTheReflectionsSetting()
    {
        Host.Start("pbc");
        Assert.Equal(("onibus/pbc/skins/default", "Diffuse"), (Body.mainTexture.name, Body.shader.name));
        Directory.CreateDirectory(folder + "/skins/pbc");
        // The trailer's file carries the t1_ prefix, so the widths 4 and 6 show which file went to
        // which part.
        File.WriteAllBytes(folder + "/skins/pbc/minha.png", Png(4));
        File.WriteAllBytes(folder + "/skins/pbc/t1_minha.png", Png(6));
        Pref("usarSkinEmbutida", 0);
        Pref("skinDaPasta", "minha.png");
        Pref("usarReflexos", 1);
        var bus = new GameObject("carreta");
        var skin = bus.AddComponent<carregaSkin>();
        skin.usarTrailer1 = true;
        skin.pecasPraMudarSkin = new[] { bus.AddComponent<Renderer>() };
        skin.pecasPraMudarSkinT1 = new[] { new GameObject("t1").AddComponent<Renderer>() };
        // One frame lets the newly added carregaSkin run before its parts' materials are read.
        Engine.RunFrame();
        var (body, trailer) = (skin.pecasPraMudarSkin[0].material, skin.pecasPraMudarSkinT1[0].material);
        // With usarReflexos 1 the trailer gets the Standard shader and the body a glossiness of 1.
        Assert.Equal((4, 6, "Standard", 1f), (body.mainTexture.width, trailer.mainTexture.width, trailer.shader.name, body.floats["_Glossiness"]));
    }

    [Fact]
    public void MissingFolderSkinLeavesTheBusUnpainted()
    {
        Pref("usarSkinEmbutida", 0);
        Pref("skinDaPasta", "sumiu.png");
        Host.Start("pbc");
        Assert.Null(Body.mainTexture);
        // A missing folder skin only logs the path error and leaves the texture null.
        Assert.True(Logged("Could not find a part of the path"));
    }

    [Fact]
    public void PcSkinLoadsTheNamedFileAndF1F2StepTheBuiltInTextures()
    {
        Directory.CreateDirectory(folder + "/skins");
        File.WriteAllBytes(folder + "/skins/millenniumpbc.jpg", Png(7));
        Host.Start("pbc");
        Assert.Equal(7, Body.mainTexture.width);
        // F1 steps forward through the three built-in textures and wraps from 3 to 1; F2 at
        // texture 1 leaves it at 1.
        foreach (var (key, index) in new[] { ("F1", 2), ("F1", 3), ("F1", 1), ("F2", 1) })
        {
            Type(key);
            Assert.Equal("built-in texture " + index, Body.mainTexture.name);
        }
    }

    [Fact]
    public void SettingsLastBetweenRunsOnlyOnceSaved()
    {
        Pref("bus", "t07");
        CyveviaPrefs.Save();
        Pref("skin", "Asas");
        Application.persistentDataPath = folder + "/other";
        // A folder with no saved file shows no values at all.
        Assert.Null(Pref("bus"));
        Application.persistentDataPath = folder;
        // Back in the first folder only what Save wrote is read again, so skin, set after the
        // save, is null.
        Assert.Equal(("t07", null), (Pref("bus"), Pref("skin")));
    }
}
