/*
 * Lets the player pick a map and three options before choosing a line. Start restores the three
 * toggles from prefs, fills the dropdown with a map list that depends on road mode and the lite
 * build, and shows a preview image. Arrow keys step through the list with wraparound, and Escape
 * returns to one of three skin scenes chosen by prefs. Return saves the map name and toggle
 * states, flushes prefs and loads LOAD4_cenaEscolhaLinha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class cenaEscolhaMapa : MonoBehaviour
{

    string nomeDoMapa;
    public Dropdown listaEscolhaMapa;
    public Text txtEscolhaMapa;
    public RawImage imgDemoMapa;
    public Toggle usarDetalhesExtras;
    public Toggle usarSkinsDoMapa;
    public Toggle usarSkinsPersonalizadas;

    void Start()
    {
        // Each toggle maps to an int pref, 1 for on and 0 for off, and all default to off;
        // usarSkinsPersonalizadas is stored under usarModsDeSkinsNoTrafego.
        usarDetalhesExtras.isOn = CyveviaPrefs.GetInt("usarDetalhesExtras1", 0) == 1;
        usarSkinsDoMapa.isOn = CyveviaPrefs.GetInt("usarSkinsDoMapa", 0) == 1;
        usarSkinsPersonalizadas.isOn = CyveviaPrefs.GetInt("usarModsDeSkinsNoTrafego", 0) == 1;

        // Applied once here so the custom-skins toggle starts enabled only when map skins are on.
        tgSkinsMapaAlterou();

        List<string> mapasDaLista = new List<string>();
        if (MEPCONTROL.ehRodoviario)
        {
            mapasDaLista.Add("Ubeta");
        }
        else
        {
            if (MEPCONTROL.ehVersaoLite)
            {
                mapasDaLista.Add("Aricanduva");
            }
            else
            {
                mapasDaLista.Add("Aricanduva");
                mapasDaLista.Add("AricanduvaHD");
                mapasDaLista.Add("Polo Industrial");
                mapasDaLista.Add("Longeee");
                mapasDaLista.Add("Tests for mods");
                mapasDaLista.Add("empty_test_bus_fps");
                mapasDaLista.Add("RT28");
                mapasDaLista.Add("RT29");
                mapasDaLista.Add("RT30");
                mapasDaLista.Add("RT31");
                mapasDaLista.Add("RT32");
                mapasDaLista.Add("Curvas Teste 1");
                mapasDaLista.Add("Curvas Teste 2");
                mapasDaLista.Add("Curvas Teste 3");
            }



        }


        // AddOptions appends, so any options already set on the dropdown stay ahead of these maps.
        listaEscolhaMapa.AddOptions(mapasDaLista);
        listaMapasAtualizaImagem();
    }

    public void SetasVoltarAvancar(int indice)
    {
        try
        { 
        // Same wraparound as the line screen. With the 14-map full list and no preset options, +1
        // at index 13 goes to 0 and -1 at index 0 goes to 13.
        if(listaEscolhaMapa.value == listaEscolhaMapa.options.Count - 1 && indice > 0)
            {
                listaEscolhaMapa.value = 0;
            }
            else if(listaEscolhaMapa.value == 0 && indice < 0)
            {
                listaEscolhaMapa.value = listaEscolhaMapa.options.Count - 1;
            }
            else
            {
                listaEscolhaMapa.value = listaEscolhaMapa.value + indice;
            }

        }
        catch
        {
            listaEscolhaMapa.value = 0;
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            if (CyveviaPrefs.GetInt("usarModBus", 0) == 1)
            {
                // Escape goes back to whichever skin screen matches the "usarModBus" and
                // "usarSkinEmbutida" prefs.
                SceneManager.LoadScene("LOAD2_cenaEscolhaSkinMod");
            }
            else if (CyveviaPrefs.GetInt("usarSkinEmbutida", 1) == 0)
            {
                SceneManager.LoadScene("LOAD2_cenaEscolhaSkinPasta");
            }
            else
            {
                SceneManager.LoadScene("LOAD2_cenaEscolhaSkin");
            }
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            SetasVoltarAvancar(-1);
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            SetasVoltarAvancar(1);
        }
        else if (Input.GetKeyUp(KeyCode.Return))
        {
            SalvaMapaEVaiProEntrypoint();
        }
    }


    public void listaMapasAtualizaImagem()
    {

        nomeDoMapa = txtEscolhaMapa.text;

        // Uses the shown caption, so the path is the displayed map name, e.g. imgsMapas/Polo
        // Industrial. A missing image makes Resources.Load return null and clears the preview.
        string pastaDemoMapa = "imgsMapas/" + nomeDoMapa;


       
        try
        {
            imgDemoMapa.texture = Resources.Load(pastaDemoMapa) as Texture;
        }
        catch
        {
            imgDemoMapa.texture = null;
        }


        // Runs on every change so earlier preview textures that are no longer referenced can be
        // released.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public void tgSkinsMapaAlterou()
    {
        // Turning map skins off only disables the custom-skins toggle. Its isOn value stays as it
        // was and is still saved.
        usarSkinsPersonalizadas.interactable = usarSkinsDoMapa.isOn;
    }

    public void SalvaMapaEVaiProEntrypoint()
    {
        nomeDoMapa = txtEscolhaMapa.text;

        // An empty caption keeps the previously saved map.
        if (nomeDoMapa != "")
        {
            CyveviaPrefs.SetString("mapa", nomeDoMapa);
        }

        
        if (usarDetalhesExtras.isOn)
        {
            CyveviaPrefs.SetInt("usarDetalhesExtras1", 1);
        }
        else
        {
            CyveviaPrefs.SetInt("usarDetalhesExtras1", 0);
        }

        if (usarSkinsDoMapa.isOn)
        {
            CyveviaPrefs.SetInt("usarSkinsDoMapa", 1);
        }
        else
        {
            CyveviaPrefs.SetInt("usarSkinsDoMapa", 0);
        }

        if (usarSkinsPersonalizadas.isOn)
        {
            CyveviaPrefs.SetInt("usarModsDeSkinsNoTrafego", 1);
        }
        else
        {
            CyveviaPrefs.SetInt("usarModsDeSkinsNoTrafego", 0);
        }
        // Prefs are flushed before the line screen loads, because its Start reads the mapa pref.
        CyveviaPrefs.Save();







        SceneManager.LoadScene("LOAD4_cenaEscolhaLinha");
    }

}
