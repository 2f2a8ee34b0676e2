/*
 * Opens persistentDataPath/savegames/<id>.txt as an INI file and copies its savegame/mapa value
 * into prefs, together with a load flag and the save file name. It then starts map loading through
 * ProtonConstantes.CarregaMapaAgora. A missing file or missing mapa key only logs an error and
 * stays on this screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;


public class cenaCarregaSavegames : MonoBehaviour
{

    public void CarregaSavegame(int id)
    {
        bool ok = false;
        string caminhoSave = Application.persistentDataPath + "/savegames/" + id.ToString() + ".txt";

        if (File.Exists(caminhoSave))
        {
            Debug.LogError("Vamos carregar o savegame: " + caminhoSave);
            INIParser ini = new INIParser();
            ini.Open(caminhoSave);

            string nomeMapa = ini.ReadValue("savegame", "mapa", "zzz");
            // zzz is the fallback value that marks a missing mapa key.
            if (nomeMapa.Equals("zzz"))
            {
                Debug.LogError("Mapa inexistente no save: " + caminhoSave);
            }
            else
            {
                CyveviaPrefs.SetString("mapa", nomeMapa);
                CyveviaPrefs.SetInt("loadSaveGame", 1);
                CyveviaPrefs.SetString("arqSaveGame", id.ToString() + ".txt");
                ok = true;
            }
            ini.Close();
        }
        else
        {
            Debug.LogError("Savegame inexistente: " + caminhoSave);
        }



        if (ok)
        {
            ProtonConstantes.CarregaMapaAgora();
        }

       
    }

    public void ClicouVoltar()
    {
        SceneManager.LoadScene(0);
    }
}
