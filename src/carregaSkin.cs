/*
 * Puts a bus skin on one set of renderers, and on a second set for a trailer when usarTrailer1 is
 * on. Start builds every path from the bus and skin prefs and then calls AlteraSkinDoBusao. That
 * method takes a texture from Resources when the usarSkinEmbutida pref is 1, its default, and
 * otherwise decodes an image file from the persistent data folder. Each apply path swaps the main
 * texture, then picks the Standard shader (metallic 0, glossiness 1) or Diffuse by
 * MEPCONTROL.usarReflexos. Paths are only set in Start, so AlteraSkinDoBusao needs Start to have
 * run first.
 */
using UnityEngine;
using System.IO;

public class carregaSkin : MonoBehaviour
{

	

    /// <summary>
    /// Main body pieces. Reading .material gives each renderer its own material instance, so the
    /// changes below do not alter the shared material asset.
    /// </summary>
    public Renderer[] pecasPraMudarSkin;
    /// <summary>
    /// Trailer pieces, touched only when usarTrailer1 is true.
    /// </summary>
    public Renderer[] pecasPraMudarSkinT1;
    public bool usarTrailer1;


    string nomeDoOnibus;
    string nomeDaTextura;
    string caminhoDaTexturaCompleta;

    string caminhoDaTexturaCompletaT1;

    string pastaDaSkinNoAparelho;
    string arquivoDaSkinNoAparelho;
    string caminhoArquivoSkinDaPasta;
    string caminhoArquivoSkinDaPastaT1;

    Shader shaderStandard;
    Shader shaderLegacy;
   void Start()
    {
        // Looked up once here and reused by every apply path below.
        shaderStandard = Shader.Find("Standard");
        shaderLegacy = Shader.Find("Diffuse");

        nomeDoOnibus = CyveviaPrefs.GetString("bus", "pbc");
        nomeDaTextura = CyveviaPrefs.GetString("skin", "default");

        // Resources path with no file extension; with the default prefs it is
        // onibus/pbc/skins/default.
        caminhoDaTexturaCompleta = "onibus/" + nomeDoOnibus + "/skins/" + nomeDaTextura;

        if (usarTrailer1)
        {
            // The trailer texture sits next to the main one with a t1_ prefix, e.g.
            // onibus/pbc/skins/t1_default; without a trailer this field stays null.
            caminhoDaTexturaCompletaT1 = "onibus/" + nomeDoOnibus + "/skins/t1_" + nomeDaTextura;
        }


        arquivoDaSkinNoAparelho = CyveviaPrefs.GetString("skinDaPasta", "");
        // Folder skins live in persistentDataPath/skins/<bus>/, and the trailer file has the same
        // name prefixed with t1_.
        pastaDaSkinNoAparelho = Application.persistentDataPath + "/skins/" + nomeDoOnibus + "/";
        caminhoArquivoSkinDaPasta = pastaDaSkinNoAparelho + arquivoDaSkinNoAparelho;

        if (usarTrailer1)
        {
            caminhoArquivoSkinDaPastaT1 = pastaDaSkinNoAparelho + "t1_" + arquivoDaSkinNoAparelho;
        }

        // Called last so all the paths above are set before any texture is loaded.
        AlteraSkinDoBusao();
    }

    public void AlteraSkinDoBusao()
    {
        // Built-in skins are used unless the pref holds a value other than 1.
        if (CyveviaPrefs.GetInt("usarSkinEmbutida", 1) == 1)
        {
            AlteraSkinEmbutida();
        }
        else
        {
            AlteraSkinDaPasta();
        }
    }


    void AlteraSkinDaPasta()
    {
        byte[] fileData = File.ReadAllBytes(caminhoArquivoSkinDaPasta);
        // The 1x1 size is only a placeholder, because LoadImage replaces the texture's size with
        // that of the decoded PNG or JPG.
        Texture2D tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
        tex.LoadImage(fileData);

        if (tex)
        {
            // Each renderer has its own try, so a failure on one piece does not stop the remaining
            // pieces from being updated.
            for (int i = 0; i < pecasPraMudarSkin.Length; i++)
            {
                try
                {
                    pecasPraMudarSkin[i].material.mainTexture = null;
                    pecasPraMudarSkin[i].material.mainTexture = tex;
                    // With reflections on, the Standard shader is tuned to non-metallic and fully
                    // glossy; with them off, plain Diffuse is used.
                    if (MEPCONTROL.usarReflexos)
                    {
                        pecasPraMudarSkin[i].material.shader = shaderStandard;
                        pecasPraMudarSkin[i].material.EnableKeyword("_Metallic");
                        pecasPraMudarSkin[i].material.EnableKeyword("_Glossiness");
                        pecasPraMudarSkin[i].material.SetFloat("_Metallic", 0.0f);
                        pecasPraMudarSkin[i].material.SetFloat("_Glossiness", 1.0f);
                    }
                    else
                    {
                        pecasPraMudarSkin[i].material.shader = shaderLegacy;
                    }
                }
                catch
                {

                }
            }
        }


        // The trailer file is optional: it is read only when it exists, and a missing file leaves
        // the trailer pieces as they were.
        if (usarTrailer1 && File.Exists(caminhoArquivoSkinDaPastaT1))
        {
            byte[] fileDataT1 = File.ReadAllBytes(caminhoArquivoSkinDaPastaT1);
            Texture2D texT1 = new Texture2D(1, 1, TextureFormat.RGB24, false);
            texT1.LoadImage(fileDataT1);

            if (texT1)
            {
                for (int it1 = 0; it1 < pecasPraMudarSkinT1.Length; it1++)
                {
                    try
                    {
                        pecasPraMudarSkinT1[it1].material.mainTexture = null;
                        pecasPraMudarSkinT1[it1].material.mainTexture = texT1;
                        if (MEPCONTROL.usarReflexos)
                        {
                            pecasPraMudarSkinT1[it1].material.shader = shaderStandard;
                            pecasPraMudarSkinT1[it1].material.EnableKeyword("_Metallic");
                            pecasPraMudarSkinT1[it1].material.EnableKeyword("_Glossiness");
                            pecasPraMudarSkinT1[it1].material.SetFloat("_Metallic", 0.0f);
                            pecasPraMudarSkinT1[it1].material.SetFloat("_Glossiness", 1.0f);
                        }
                        else
                        {
                            pecasPraMudarSkinT1[it1].material.shader = shaderLegacy;
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }
    }

    void AlteraSkinEmbutida()
    {

        // Resources.Load returns null for a missing path, so an unknown skin name leaves the main
        // pieces unchanged.
        Texture t = Resources.Load(caminhoDaTexturaCompleta) as Texture;
        if (t)
        {
            for (int i = 0; i < pecasPraMudarSkin.Length; i++)
            {
                try
                {
                    pecasPraMudarSkin[i].material.mainTexture = null;
                    pecasPraMudarSkin[i].material.mainTexture = t;

                    if (MEPCONTROL.usarReflexos)
                    {
                        pecasPraMudarSkin[i].material.shader = shaderStandard;
                        pecasPraMudarSkin[i].material.EnableKeyword("_Metallic");
                        pecasPraMudarSkin[i].material.EnableKeyword("_Glossiness");
                        pecasPraMudarSkin[i].material.SetFloat("_Metallic", 0.0f);
                        pecasPraMudarSkin[i].material.SetFloat("_Glossiness", 1.0f);
                    }
                    else
                    {
                        pecasPraMudarSkin[i].material.shader = shaderLegacy;
                    }
                }
                catch
                {

                }
            }
        }
        



        // The trailer texture is looked up on its own, so the trailer can keep its old texture
        // while the body changes, or the other way round.
        if (usarTrailer1)
        {
            Texture tT1 = Resources.Load(caminhoDaTexturaCompletaT1) as Texture;
            if (tT1)
            {
                for (int it1 = 0; it1 < pecasPraMudarSkinT1.Length; it1++)
                {
                    try
                    {
                        pecasPraMudarSkinT1[it1].material.mainTexture = null;
                        pecasPraMudarSkinT1[it1].material.mainTexture = tT1;
                        if (MEPCONTROL.usarReflexos)
                        {
                            pecasPraMudarSkinT1[it1].material.shader = shaderStandard;
                            pecasPraMudarSkinT1[it1].material.EnableKeyword("_Metallic");
                            pecasPraMudarSkinT1[it1].material.EnableKeyword("_Glossiness");
                            pecasPraMudarSkinT1[it1].material.SetFloat("_Metallic", 0.0f);
                            pecasPraMudarSkinT1[it1].material.SetFloat("_Glossiness", 1.0f);
                        }
                        else
                        {
                            pecasPraMudarSkinT1[it1].material.shader = shaderLegacy;
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the given texture and the Standard shader only, ignoring usarReflexos and the metallic
    /// and gloss values; a null texture changes nothing.
    /// </summary>
    public void AlteraSkinDemonstracao(Texture texturaDemo)
    {
        if (texturaDemo)
        {
            for (int i = 0; i < pecasPraMudarSkin.Length; i++)
            {
                try
                {
                    pecasPraMudarSkin[i].material.mainTexture = null;
                    pecasPraMudarSkin[i].material.mainTexture = texturaDemo;
                    pecasPraMudarSkin[i].material.shader = shaderStandard;
                }
                catch
                {

                }
            }
        }
    }

   

}
