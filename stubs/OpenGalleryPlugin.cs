// Stand-in for the device's gallery picker plug-in: in place of the picker, the host or a test
// hands in the path of an image file through Escolheu.
using UnityEngine;

public class OpenGalleryPlugin : MonoBehaviour
{
    /// <summary>The picker that waits for a file, null when none does.</summary>
    public static OpenGalleryPlugin pedindo;

    public int tipoGaleriaPegarImagem;
    public cenaEscolhaSkinPasta objComScriptPasta;

    public void OnClickOpenGalleryCamera(bool camera)
    {
        pedindo = this;
        Debug.Log("Gallery: type the path of an image file");
    }

    public void Escolheu(string caminho)
    {
        pedindo = null;
        if (tipoGaleriaPegarImagem == 0) objComScriptPasta.escolheuImagemDaGaleria(caminho);
    }
}
