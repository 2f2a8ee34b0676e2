// The text-mode host: it does the engine's part for the game's menu and selection screens. It
// makes each scene's objects as the scene would hold them, runs the frames through the engine
// stand-in, takes one typed line a frame and prints what changed on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XenStudio.UI;

public static class Host
{
    /// <summary>The script of the screen on show.</summary>
    public static MonoBehaviour screen;

    static readonly Dictionary<string, Type> screens = new Dictionary<string, Type>
    {
        ["0"] = typeof(CYVEVIACanvasStart),
        ["LOAD1_cenaEscolhaOnibus"] = typeof(cenaEscolhaOnibus),
        ["LOAD1_cenaEscolhaOnibusMod"] = typeof(cenaEscolhaOnibusMod),
        ["LOAD2_cenaEscolhaSkin"] = typeof(cenaEscolhaSkin),
        ["LOAD2_cenaEscolhaSkinPasta"] = typeof(cenaEscolhaSkinPasta),
        ["LOAD3_cenaEscolhaMapa"] = typeof(cenaEscolhaMapa),
        ["LOAD4_cenaEscolhaLinha"] = typeof(cenaEscolhaLinha),
        ["cenaSavegames"] = typeof(cenaCarregaSavegames),
        ["cenaComprasAntes1"] = typeof(cenaComprasAntes1),
    };

    /// <summary>The Text that a screen reads as its list's choice, which is the list's caption.</summary>
    static readonly string[] captions = { "textoDaListaBus", "textoNomeBus", "textoNomeSkin", "txtEscolhaMapa", "textoLinhaEscolhida" };

    /// <summary>The method that a screen's list calls when its choice changes.</summary>
    static readonly string[] listMethods =
    {
        "AtualizaImagemDoBus", "listaTrocouAtualizaVisualizacao", "listaSkinsTrocouAtualizaVisualizacao",
        "listaMapasAtualizaImagem", "listaLinhasTrocouAtualizaVisualizacao",
    };

    static readonly Dictionary<string, string> toggleMethods = new Dictionary<string, string>
    {
        ["jogarANoite"] = "ToggleTempoAlterouNoite",
        ["jogarTempoLocal"] = "ToggleTempoAlterouHorarioLocal",
        ["tgSystemInfo"] = "ToggleMostrarSystemInfo",
        ["usarSkinsDoMapa"] = "tgSkinsMapaAlterou",
    };

    /// <summary>Objects that the menu's scene holds hidden until its script shows them.</summary>
    static readonly string[] startHidden = { "grupoBotoesUIEntrada", "telaAzul" };

    static readonly Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "0");
        while (!Application.hasQuit && Console.ReadLine() is string line) Enter(line);
        Engine.Reset();
    }

    /// <summary>Loads the named scene, "0" for the menu, and shows it.</summary>
    public static void Start(string scene)
    {
        SceneManager.sceneBuilder = Builder;
        Step(() => SceneManager.LoadScene(scene));
    }

    /// <summary>One typed line: its action, then a frame, and one more after each scene load.</summary>
    public static void Enter(string line) => Step(() => Handle(line.Trim()));

    static void Step(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
        for (int i = 0; Engine.RunFrame() && i < 5; i++) { }
        PrintChanges();
    }

    static void Handle(string line)
    {
        if (line == "") return;
        if (OpenGalleryPlugin.pedindo) { OpenGalleryPlugin.pedindo.Escolheu(line); return; }
        if (EasyMessageBox.isOpen && (line == "1" || line == "2")) { EasyMessageBox.Press(int.Parse(line)); return; }
        if (Enum.GetNames<KeyCode>().Contains(line)) { Input.Release(Enum.Parse<KeyCode>(line)); return; }

        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : null;
        if (words[0] == "wait")
        {
            for (float end = Time.time + float.Parse(arg, CultureInfo.InvariantCulture); Time.time < end;) Engine.RunFrame();
            return;
        }
        if (!screen) throw new InvalidOperationException("no screen is shown");

        object part = screen.GetType().GetField(words[0])?.GetValue(screen);
        if (part is Dropdown list) list.value = int.Parse(arg);
        else if (part is Toggle toggle) toggle.isOn = arg == "on";
        else Press(words[0], arg);
    }

    /// <summary>A public method of the screen's script, with an int or string argument, as a button calls it.</summary>
    static void Press(string name, string arg)
    {
        var method = screen.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new InvalidOperationException("unknown input: " + name);
        object[] args = arg == null ? null
            : new[] { method.GetParameters()[0].ParameterType == typeof(int) ? int.Parse(arg) : (object)arg };
        method.Invoke(screen, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    static Action Builder(string name)
    {
        if (screens.TryGetValue(name, out var type)) return () => MakeScreen(type);
        if (name == CyveviaPrefs.GetString("bus", "pbc")) return () => MakeBus(name);
        return null;
    }

    /// <summary>
    /// Each public UI field of the script gets its own object before the script wakes; the list's
    /// caption is the Text that the script reads, and the list and toggles call their methods.
    /// </summary>
    static void MakeScreen(Type type)
    {
        var root = new GameObject(type.Name);
        root.SetActive(false);
        var script = (MonoBehaviour)root.AddComponent(type);
        Text caption = null;
        Dropdown list = null;
        foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object part = MakePart(field, script);
            if (part == null) continue;
            field.SetValue(script, part);
            if (captions.Contains(field.Name)) caption = (Text)part;
            if (part is Dropdown d) list = d;
            if (toggleMethods.TryGetValue(field.Name, out string method)) ((Toggle)part).onValueChanged.AddListener(_ => Call(script, method));
        }
        if (list)
        {
            list.captionText = caption;
            string method = listMethods.First(m => type.GetMethod(m) != null);
            list.onValueChanged.AddListener(_ => Call(script, method));
        }
        screen = script;
        root.SetActive(true);
    }

    static void Call(MonoBehaviour script, string method) =>
        script.GetType().GetMethod(method).Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);

    /// <summary>The support screen's slides are blank images, and its captions are named by their array and number.</summary>
    static object MakePart(FieldInfo field, MonoBehaviour script)
    {
        Type t = field.FieldType;
        int slides = (script as cenaComprasAntes1)?.idMensagemMax ?? 0;
        if (t == typeof(GameObject))
        {
            var o = new GameObject(field.Name);
            o.SetActive(!startHidden.Contains(field.Name));
            return o;
        }
        if (t == typeof(GameObject[])) return new[] { new GameObject(field.Name) };
        if (t == typeof(Transform)) return new GameObject(field.Name).transform;
        if (typeof(Component).IsAssignableFrom(t)) return new GameObject(field.Name).AddComponent(t);
        if (t == typeof(Texture2D[])) return Blank("blank slide", slides);
        if (t == typeof(string[])) return Enumerable.Range(1, slides).Select(i => field.Name + " " + i).ToArray();
        return null;
    }

    /// <summary>Blank placeholder images, named "name 1" to "name count".</summary>
    static Texture2D[] Blank(string name, int count) =>
        Enumerable.Range(1, count).Select(i => new Texture2D(1, 1) { name = name + " " + i }).ToArray();

    /// <summary>
    /// The saved bus's own scene: a root object of its name with the driving parts, one body
    /// renderer, a carregaSkin that paints it and a carregaSkinPC with three built-in textures.
    /// </summary>
    static void MakeBus(string name)
    {
        var bus = new GameObject(name);
        foreach (var part in new[]
        {
            typeof(EVP.VehicleAudioCyvevia), typeof(Cyvevia.CYVEVIAControlesBus), typeof(CYVEVIACtrlPortasPeds),
            typeof(EVP.VehicleController), typeof(EVP.VehicleStandardInputCyvevia), typeof(Rigidbody),
        })
        {
            bus.AddComponent(part);
        }
        var body = new[] { bus.AddComponent<Renderer>() };
        bus.AddComponent<carregaSkin>().pecasPraMudarSkin = body;
        var pc = bus.AddComponent<carregaSkinPC>();
        pc.pecasPraMudarSkin = body;
        pc.texturasEmbutidas = Blank("built-in texture", 3);
        new GameObject("meshF1");
    }

    static void PrintChanges()
    {
        var now = SceneManager.loaded.SelectMany(s => s.objects).ToList();
        foreach (var gone in shown.Keys.Except(now).ToList()) shown.Remove(gone);
        foreach (var o in now)
        {
            string line = Describe(o);
            if (shown.TryGetValue(o, out string before) && before == line) continue;
            shown[o] = line;
            Console.WriteLine("  " + line);
        }
    }

    static string Describe(GameObject o)
    {
        var parts = new List<string>();
        if (!o.activeSelf) parts.Add("hidden");
        foreach (var c in o.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t: parts.Add((t.enabled ? "" : "hidden ") + "text \"" + t.text + "\""); break;
                case Toggle t: parts.Add((t.isOn ? "on" : "off") + (t.interactable ? "" : ", not interactable")); break;
                case Button b: parts.Add(b.interactable ? "button" : "button, not interactable"); break;
                case Dropdown d: parts.Add("option " + d.value + " of [" + string.Join(" | ", d.options.Select(p => p.text)) + "]"); break;
                case RawImage r: parts.Add("image " + Name(r.texture)); break;
                case Image i: parts.Add("color " + i.color); break;
                case Renderer r: parts.Add("texture " + Name(r.material.mainTexture) + ", shader " + (r.material.shader ? r.material.shader.name : "none")); break;
                case rodaBusDemo: parts.Add("turning"); break;
            }
        }
        return o.name + ": " + (parts.Count > 0 ? string.Join(", ", parts) : "shown");
    }

    static string Name(Texture t) => !t ? "none" : t.name != "" ? t.name : t.width + "x" + t.height + " image";
}
