using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays through the host in a data folder of its own, on the full urban build, unpaid.</summary>
public abstract class Play : IDisposable
{
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected Play()
    {
        Engine.Reset();
        Application.persistentDataPath = folder;
        MEPCONTROL.ehVersaoLite = MEPCONTROL.ehRodoviario = MEPCONTROL.usarOnibusDev = MEPCONTROL.mostrarSystemInfo = false;
        Stores.Loja.comprados.Clear();
        ServidorBan.banidos.Clear();
        CYVEVIACanvasStart.jaMostrouMsgRestauracao = false;
        cyveviaRootPreload.instancia = null;
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }

    protected static T Open<T>(string scene)
    {
        Host.Start(scene);
        return (T)(object)Host.screen;
    }

    protected static void Type(params string[] lines)
    {
        foreach (string line in lines) Host.Enter(line);
    }

    protected static string Screen => Host.screen.GetType().Name;
    protected static bool Logged(string text) => Debug.history.Any(l => l.Contains(text));
    protected static string Pref(string key) => CyveviaPrefs.GetString(key, null);
    protected static void Pref(string key, object value) => CyveviaPrefs.SetString(key, value.ToString());

    /// <summary>Not the first launch, so that the first-run preset leaves the settings alone.</summary>
    protected void Installed() => File.Create(folder + "/firstrun.check").Dispose();

    protected static byte[] Png(int width) => new Texture2D(width, 1).EncodeToPNG();

    /// <summary>The arrows wrap at both ends of the list.</summary>
    protected static void ArrowsWrap(Dropdown list)
    {
        Type("LeftArrow");
        Assert.Equal(list.options.Count - 1, list.value);
        Type("RightArrow");
        Assert.Equal(0, list.value);
    }
}
