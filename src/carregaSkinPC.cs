/*
 * On Start, loads the image named by nomeDaTextura from persistentDataPath/skins through a
 * coroutine and puts it on every renderer in pecasPraMudarSkin; if the file is absent, the
 * renderers keep their textures. Afterwards F1 and F2 step the renderers through the
 * texturasEmbutidas array. CarregaTextura is a separate static loader that returns null when the
 * file does not exist.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class carregaSkinPC : MonoBehaviour
{
    public string nomeDaTextura = "millenniumpbc.jpg";

    public Renderer[] pecasPraMudarSkin;
    public Texture[] texturasEmbutidas;
    private int texturaEmbutidaAtual = 0;

    string caminhoDaTexturaCompleta;




    IEnumerator Start()
    {

        caminhoDaTexturaCompleta = Application.persistentDataPath + "/skins/" + nomeDaTextura;

        if (File.Exists(caminhoDaTexturaCompleta))
        {
            // Load an image from file
            Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
            WWW www = new WWW("file://" + caminhoDaTexturaCompleta);
            // The request reads the file asynchronously, so the image is taken once it is done.
            yield return www;
            www.LoadImageIntoTexture(texture);
            www.Dispose();


            for (int i = 0; i < pecasPraMudarSkin.Length; i++)
            {
                pecasPraMudarSkin[i].material.mainTexture = texture;
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F1))
        {
            AlteraTexturaEmbutida(1);
        }
        else if (Input.GetKeyUp(KeyCode.F2))
        {
            AlteraTexturaEmbutida(-1);
        }
    }

    void AlteraTexturaEmbutida(int maisOuMenos = 1)
    {
        texturaEmbutidaAtual += maisOuMenos;
        // Both ends wrap to 0, so F2 at index 0 stays at 0 instead of going to the last entry.
        // With 3 textures, F1 at index 2 gives 3, which resets to 0.
        if (texturaEmbutidaAtual >= texturasEmbutidas.Length || texturaEmbutidaAtual < 0)
        {
            texturaEmbutidaAtual = 0;
        }
        
        foreach(Renderer peca in pecasPraMudarSkin)
        {
            peca.material.mainTexture = texturasEmbutidas[texturaEmbutidaAtual];
        }
    }

    public static Texture2D CarregaTextura(string filePath)
    {
        Texture2D tex = null;
        byte[] fileData;
        if (File.Exists(filePath))
        {
            fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
        }
        return tex;
    }
}
