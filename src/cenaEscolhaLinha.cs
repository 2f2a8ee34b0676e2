/*
 * Lets the player pick a route line for the map saved in the mapa pref. Start fills a dropdown
 * with a fixed list per map and mode and shows a preview image for the selected line. Arrow keys
 * step through the list with wraparound, Escape goes back to the map screen, and Return saves the
 * choice. Saving stores the shown line text as the entry point and looks up its starting tile in a
 * switch that mirrors the lists in Start. It stores that tile too, flushes prefs and starts map
 * loading through ProtonConstantes.CarregaMapaAgora.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class cenaEscolhaLinha : MonoBehaviour
{
    /// <summary>
    /// Read from prefs in Start and used both to pick the line list and to pick the tile table when
    /// saving.
    /// </summary>
    string nomeDoMapa;
    /// <summary>
    /// Taken from the dropdown caption text rather than its index, so the names added in Start, the
    /// switch cases and the preview image names must match exactly, including spaces.
    /// </summary>
    string nomeDoEntryPoint;
    /// <summary>
    /// Default start tile. It is kept for any line with no case below, e.g. every Polo Industrial,
    /// Longeee or TREINAMENTO line.
    /// </summary>
    string nomeDoPrimeiroTile = "0x0";
    
    public Dropdown listaEscolhaLinha;
    public Text textoLinhaEscolhida;
    public RawImage imgDemoLinha;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Unused assets such as earlier preview textures are released before leaving for the
            // map screen.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            SceneManager.LoadScene("LOAD3_cenaEscolhaMapa");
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
            SalvaLinhaEVaiproMapa();
        }
    }

    /// <summary>
    /// Moves the selection by indice with wraparound at both ends. With the 13 Ubeta lines, +1 at
    /// index 12 goes to 0, -1 at index 0 goes to 12, and other positions just add indice. Any
    /// exception puts the selection back on the first entry.
    /// </summary>
    public void SetasVoltarAvancar(int indice)
    {
        try
        {
            if (listaEscolhaLinha.value == listaEscolhaLinha.options.Count - 1 && indice > 0)
            {
                listaEscolhaLinha.value = 0;
            }
            else if (listaEscolhaLinha.value == 0 && indice < 0)
            {
                listaEscolhaLinha.value = listaEscolhaLinha.options.Count - 1;
            }
            else
            {
                listaEscolhaLinha.value = listaEscolhaLinha.value + indice;
            }
            
        }
        catch
        {
            listaEscolhaLinha.value = 0;
        }
    }

    void Start()
    {
        // Falls back to Aricanduva when no map has been saved.
        nomeDoMapa = CyveviaPrefs.GetString("mapa", "Aricanduva");

        List<string> linhasDaLista = new List<string>();

        // In road mode, lines exist only for Ubeta, so any other map leaves the list empty.
        if (MEPCONTROL.ehRodoviario)
        {
            if (nomeDoMapa == "Ubeta")
            {
                linhasDaLista.Add("5511_ida");
                linhasDaLista.Add("5511_volta");
                linhasDaLista.Add("Garagem Ubatuba");
                linhasDaLista.Add("5506_ida");
                linhasDaLista.Add("5506_volta");
                linhasDaLista.Add("5507_ida");
                linhasDaLista.Add("5507_volta");
                linhasDaLista.Add("5504_ida");
                linhasDaLista.Add("5504_volta");
                linhasDaLista.Add("5508_ida");
                linhasDaLista.Add("5508_volta");
                linhasDaLista.Add("5207_ida");
                linhasDaLista.Add("5207_volta");
            }
        }
        else
        {
            // Both Aricanduva variants share one line list, and SalvaLinhaEVaiproMapa matches both
            // names to the same tile table.
            if (nomeDoMapa == "Aricanduva" || nomeDoMapa == "AricanduvaHD")
            {
                linhasDaLista.Add("101C-10 TP");
                linhasDaLista.Add("101C-10 TS");
                linhasDaLista.Add("1022-10 TP");
                linhasDaLista.Add("1022-10 TS");
                linhasDaLista.Add("407B-10 TP");
                linhasDaLista.Add("407B-10 TS");
                linhasDaLista.Add("407U-10 TP");
                linhasDaLista.Add("407U-10 TS");
                linhasDaLista.Add("123TRO TP");
                linhasDaLista.Add("123TRO TS");
                linhasDaLista.Add("767 TP");
                linhasDaLista.Add("768 TP");
                linhasDaLista.Add("2027-10 TP");
                linhasDaLista.Add("2027-10 TS");
                linhasDaLista.Add("407U-51 TP");
                linhasDaLista.Add("407U-51 TS");
                linhasDaLista.Add("127TRO TP");
                linhasDaLista.Add("127TRO TS");
                linhasDaLista.Add("880 TP");
                linhasDaLista.Add("880 TS");
                linhasDaLista.Add("3207-10 TP");
                linhasDaLista.Add("3209-10 TP");
                linhasDaLista.Add("4520-10 TP");
                linhasDaLista.Add("4520-10 TS");
                linhasDaLista.Add("5367-10 TP");
                linhasDaLista.Add("5367-10 TS");
                linhasDaLista.Add("515W-10 TP");
                linhasDaLista.Add("575Y-10 TP");
                linhasDaLista.Add("575Y-10 TS");
                linhasDaLista.Add("7700-10 TP");
                linhasDaLista.Add("7700-10 TS");
                linhasDaLista.Add("7700-51 TP");
                linhasDaLista.Add("7700-51 TS");
                linhasDaLista.Add("129I-10 TP");
                linhasDaLista.Add("129I-10 TS");
                linhasDaLista.Add("3005-10 TP");
                linhasDaLista.Add("3005-10 TS");
                linhasDaLista.Add("Garagem 1");
            }
            else if (nomeDoMapa == "Longeee")
            {
                linhasDaLista.Add("1");
                linhasDaLista.Add("2");
            }
            else if (nomeDoMapa == "Polo Industrial")
            {
                linhasDaLista.Add("1 TP");
                linhasDaLista.Add("1 TS");
                linhasDaLista.Add("2 TP");
                linhasDaLista.Add("2 TS");
                linhasDaLista.Add("3 TP");
                linhasDaLista.Add("3 TS");
                linhasDaLista.Add("4 TP");
                linhasDaLista.Add("4 TS");
                linhasDaLista.Add("5 TP");
                linhasDaLista.Add("6 TP");
            }
            else
            {
                // Any map without its own list gets a single TREINAMENTO entry.
                linhasDaLista.Add("TREINAMENTO");
            }
        }

        // Options are replaced rather than appended, and the preview is refreshed right away for
        // the entry that is initially shown.
        listaEscolhaLinha.ClearOptions();
        listaEscolhaLinha.AddOptions(linhasDaLista);
        listaLinhasTrocouAtualizaVisualizacao();
    }

    public void listaLinhasTrocouAtualizaVisualizacao()
    {

        // Reads the visible caption, so this should run after the dropdown has updated its shown
        // text.
        nomeDoEntryPoint = textoLinhaEscolhida.text;

        // The preview comes from Resources at imgsLinhas/<map>/<line>, e.g.
        // imgsLinhas/Aricanduva/880 TP.
        string pastaDemoLinha = "imgsLinhas/" + nomeDoMapa + "/" + nomeDoEntryPoint;


        try
        {
            // Resources.Load returns null for a missing image, which clears the preview without
            // throwing.
            imgDemoLinha.texture = Resources.Load(pastaDemoLinha) as Texture;
        }
        catch
        {
           imgDemoLinha.texture = null;
        }


        // Runs on every change so earlier preview textures that are no longer referenced can be
        // released.
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

  

    public void SalvaLinhaEVaiproMapa()
    {

        nomeDoEntryPoint = textoLinhaEscolhida.text;

        // An empty caption keeps the previously saved entrypoint pref, but the tile pref below is
        // still written.
        if (nomeDoEntryPoint != "")
        {
            CyveviaPrefs.SetString("entrypoint", nomeDoEntryPoint);
        }

        if (MEPCONTROL.ehRodoviario)
        {
            // Tile names are two signed numbers joined by x. For example, 5506_volta stores -2x1,
            // while a line with no case here keeps the tile currently held in nomeDoPrimeiroTile.
            if (nomeDoMapa.Equals("Ubeta"))
            {
                switch (nomeDoEntryPoint)
                {
                    case "5511_ida":
                        nomeDoPrimeiroTile = "0x0";
                        break;
                    case "5511_volta":
                        nomeDoPrimeiroTile = "0x2";
                        break;
                    case "Garagem Ubatuba":
                        nomeDoPrimeiroTile = "0x0";
                        break;
                    case "5506_ida":
                        nomeDoPrimeiroTile = "0x0";
                        break;
                    case "5506_volta":
                        nomeDoPrimeiroTile = "-2x1";
                        break;
                    case "5507_ida":
                        nomeDoPrimeiroTile = "-2x1";
                        break;
                    case "5507_volta":
                        nomeDoPrimeiroTile = "0x2";
                        break;
                    case "5504_ida":
                        nomeDoPrimeiroTile = "-3x1";
                        break;
                    case "5504_volta":
                        nomeDoPrimeiroTile = "-2x1";
                        break;
                    case "5508_ida":
                        nomeDoPrimeiroTile = "-3x1";
                        break;
                    case "5508_volta":
                        nomeDoPrimeiroTile = "0x0";
                        break;
                    case "5207_ida":
                        nomeDoPrimeiroTile = "0x2";
                        break;
                    case "5207_volta":
                        nomeDoPrimeiroTile = "-3x1";
                        break;
                }
            }
        }
        else
        {
            // This covers both Aricanduva variants. For instance, 3005-10 TS maps to -5x-6, and
            // Polo Industrial, Longeee and other maps have no table and keep the current tile.
            if (nomeDoMapa.Equals("Aricanduva") || nomeDoMapa == "AricanduvaHD")
            {
                switch (nomeDoEntryPoint)
                {
                    case "101C-10 TP":
                        nomeDoPrimeiroTile = "0x0";
                        break;
                    case "101C-10 TS":
                        nomeDoPrimeiroTile = "0x1";
                        break;
                    case "1022-10 TP":
                        nomeDoPrimeiroTile = "-1x0";
                        break;
                    case "1022-10 TS":
                        nomeDoPrimeiroTile = "0x1";
                        break;
                    case "Garagem 1":
                        nomeDoPrimeiroTile = "-1x0";
                        break;
                    case "407B-10 TP":
                        nomeDoPrimeiroTile = "0x0";
                        break;
                    case "407B-10 TS":
                        nomeDoPrimeiroTile = "0x4";
                        break;
                    case "407U-10 TP":
                        nomeDoPrimeiroTile = "-1x0";
                        break;
                    case "407U-10 TS":
                        nomeDoPrimeiroTile = "0x4";
                        break;
                    case "767 TP":
                        nomeDoPrimeiroTile = "-1x4";
                        break;
                    case "768 TP":
                        nomeDoPrimeiroTile = "-1x4";
                        break;
                    case "123TRO TP":
                        nomeDoPrimeiroTile = "-1x4";
                        break;
                    case "123TRO TS":
                        nomeDoPrimeiroTile = "-1x0";
                        break;
                    case "2027-10 TP":
                        nomeDoPrimeiroTile = "0x0";
                        break;
                    case "2027-10 TS":
                        nomeDoPrimeiroTile = "-4x0";
                        break;
                    case "407U-51 TP":
                        nomeDoPrimeiroTile = "-4x0";
                        break;
                    case "407U-51 TS":
                        nomeDoPrimeiroTile = "0x4";
                        break;
                    case "127TRO TP":
                        nomeDoPrimeiroTile = "-1x4";
                        break;
                    case "127TRO TS":
                        nomeDoPrimeiroTile = "-4x0";
                        break;
                    case "880 TP":
                        nomeDoPrimeiroTile = "-3x2";
                        break;
                    case "880 TS":
                        nomeDoPrimeiroTile = "-4x0";
                        break;
                    case "3207-10 TP":
                        nomeDoPrimeiroTile = "-7x-6";
                        break;
                    case "3209-10 TP":
                        nomeDoPrimeiroTile = "-7x-6";
                        break;
                    case "4520-10 TP":
                        nomeDoPrimeiroTile = "-7x-6";
                        break;
                    case "4520-10 TS":
                        nomeDoPrimeiroTile = "-7x-2";
                        break;
                    case "5367-10 TP":
                        nomeDoPrimeiroTile = "-6x-1";
                        break;
                    case "5367-10 TS":
                        nomeDoPrimeiroTile = "-7x-2";
                        break;
                    case "515W-10 TP":
                        nomeDoPrimeiroTile = "-6x0";
                        break;
                    case "575Y-10 TP":
                        nomeDoPrimeiroTile = "-6x0";
                        break;
                    case "575Y-10 TS":
                        nomeDoPrimeiroTile = "-1x0";
                        break;
                    case "7700-10 TP":
                        nomeDoPrimeiroTile = "-7x-6";
                        break;
                    case "7700-10 TS":
                        nomeDoPrimeiroTile = "-4x0";
                        break;
                    case "7700-51 TP":
                        nomeDoPrimeiroTile = "-7x-6";
                        break;
                    case "7700-51 TS":
                        nomeDoPrimeiroTile = "0x4";
                        break;
                    case "129I-10 TP":
                        nomeDoPrimeiroTile = "-2x0";
                        break;
                    case "129I-10 TS":
                        nomeDoPrimeiroTile = "-5x0";
                        break;
                    case "3005-10 TP":
                        nomeDoPrimeiroTile = "-7x-6";
                        break;
                    case "3005-10 TS":
                        nomeDoPrimeiroTile = "-5x-6";
                        break;
                }
            }

        }
        // Always written, even for maps without a tile table, so a stale tile from an earlier map
        // is overwritten.
        CyveviaPrefs.SetString("tileQueTemOEntryPoint", nomeDoPrimeiroTile);


        // Prefs are flushed before map loading begins so the entrypoint and tile are already
        // stored.
        CyveviaPrefs.Save();
        GC.Collect();
        Resources.UnloadUnusedAssets();

        ProtonConstantes.CarregaMapaAgora();
    }

}
