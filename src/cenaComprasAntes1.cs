/*
 * Shows a slideshow of images with English or Portuguese captions, advancing every 5 seconds
 * through InvokeRepeating, and keeps the screen from sleeping. Awake reads the idioma pref to pick
 * the language before Start begins the slideshow. Once idMensagemMax slides have passed, it calls
 * clicouColaborar, which reports the click and, in the lite build, shows a message box whose OK
 * returns to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using XenStudio.UI;

public class cenaComprasAntes1 : MonoBehaviour
{
   
    
    public Text textoAviso;
    public Text textoColaborar;
    public Text textoVoltarHome;

    public RawImage img;
    public RawImage img2;

    public Texture2D[] imagens;
    public string[] txtENG;
    public string[] txtPTB;
    public int idMensagemMax = 10;
    int idMensagemAtual = -1;

    void AtualizaImagem()
    {

        // With idMensagemMax 10, the 11th tick takes the index from 9 to 10 and calls
        // clicouColaborar. An index past the end of the arrays then throws and is caught,
        // resetting to -1, so the next tick starts over at slide 0.
        idMensagemAtual++;

        if (idMensagemAtual>idMensagemMax - 1)
        {
            clicouColaborar();
        }

        try
        {
            img.texture = imagens[idMensagemAtual];
            img2.texture = imagens[idMensagemAtual];

            if (ehEng)
            {
                textoAviso.text = txtENG[idMensagemAtual];
            }
            else
            {
                textoAviso.text = txtPTB[idMensagemAtual];
            }
        }
        catch
        {
            idMensagemAtual = -1;
        }
        
        
    }

    void Start()
    {

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        InvokeRepeating("AtualizaImagem", 0.0f, 5.0f);
    }

    bool ehEng = true;

    private void Awake()
    {
        string lang = CyveviaPrefs.GetString("idioma", "en-US");

        // Any language other than exactly en-US shows the Portuguese captions.
        if (lang == "en-US")
        {
            ehEng = true;
        }
        else
        {
            ehEng = false;
        }
        AplicaTraducao(lang);
    }

    void AplicaTraducao(string lang)
    {
        try
        {
            if (lang.Equals("en-US"))
            {
                try
                {
                    textoColaborar.text = "I agree, I love this and wanna donate!";
                    textoVoltarHome.text = "Maybe later...";
                }
                catch
                {

                }
            }
        }
        catch
        {

        }
    }

    

    public void clicouVoltar()
    {
        SceneManager.LoadScene(0);
    }

    public void clicouColaborar()
    {
        ProtonConstantes.clicouBotaoColaborar(true);

        if (MEPCONTROL.ehVersaoLite)
        {
            MostraMsgProSite();
        }

    }

    void MostraMsgProSite()
    {
        string txt = "";

        if (ehEng)
        {
            txt = "Please go to www.pelmevex.com.br to support us!";
        }
        else
        {
            txt = "Por favor, acesse www.pelmevex.com.br para ver as formas de apoio!";
        }

        EasyMessageBox.Show(txt, null, null, null, false, null, "OK", () => SceneManager.LoadScene(0));
    }
}
