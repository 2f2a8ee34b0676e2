// Stand-in for the Unity engine (see Engine.cs): scene loading, UI components and their events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        public string name;
        public readonly List<GameObject> objects = new List<GameObject>();
    }

    public static class SceneManager
    {
        /// <summary>Set by the host: what makes the objects of a named scene, or null when it has no such scene.</summary>
        public static Func<string, Action> sceneBuilder = name => null;
        public static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation operation)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static Scene building;

        /// <summary>Index 0 is the menu; the host knows it by the name "0".</summary>
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString());
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        /// <summary>The load happens at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            pending.Add((sceneName, mode, operation));
            return operation;
        }

        /// <summary>The scene that a new object goes into: the one being made, else the first loaded.</summary>
        internal static Scene Target()
        {
            if (building != null) return building;
            if (loaded.Count == 0) loaded.Add(new Scene { name = "" });
            return loaded[0];
        }

        internal static bool LoadPending()
        {
            var loads = pending.ToArray();
            pending.Clear();
            bool any = false;
            foreach (var (name, mode, operation) in loads)
            {
                operation.isDone = true;
                var build = sceneBuilder(name);
                if (build == null)
                {
                    Debug.LogError("Scene '" + name + "' is not held by this program: nothing loads");
                    continue;
                }
                if (mode == LoadSceneMode.Single) UnloadAll();
                Debug.Log("Loaded scene '" + name + "'");
                any = true;
                building = new Scene { name = name };
                loaded.Add(building);
                try { build(); }
                finally { building = null; }
            }
            return any;
        }

        /// <summary>Every object of every scene is destroyed, and its behaviours get OnDestroy.</summary>
        internal static void UnloadAll()
        {
            foreach (var scene in loaded.ToArray())
            {
                loaded.Remove(scene);
                foreach (var o in scene.objects.ToArray()) Object.Destroy(o);
            }
            pending.Clear();
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) { foreach (var call in listeners.ToArray()) call(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Toggle : Behaviour
    {
        bool on;
        public bool interactable = true;
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A change calls onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        public readonly List<OptionData> options = new List<OptionData>();
        /// <summary>Shows the chosen option's label, "" with no options.</summary>
        public Text captionText;
        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int chosen;

        /// <summary>Another option calls onValueChanged; an index past the options throws.</summary>
        public int value
        {
            get => chosen;
            set => Choose(value, true);
        }

        /// <summary>Chooses an option as value does, without calling onValueChanged.</summary>
        public void SetValueWithoutNotify(int input) => Choose(input, false);

        void Choose(int input, bool notify)
        {
            if (input != 0 && (input < 0 || input >= options.Count)) throw new ArgumentOutOfRangeException(nameof(input));
            bool changed = input != chosen;
            chosen = input;
            ShowChoice();
            if (notify && changed) onValueChanged.Invoke(input);
        }

        public void ClearOptions()
        {
            options.Clear();
            chosen = 0;
            ShowChoice();
        }

        public void AddOptions(List<string> labels)
        {
            options.AddRange(labels.Select(l => new OptionData { text = l }));
            ShowChoice();
        }

        void ShowChoice()
        {
            if (captionText) captionText.text = options.Count > 0 ? options[chosen].text : "";
        }
    }
}
