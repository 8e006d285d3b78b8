// Stand-in for the Unity engine (not Unity itself): the frame loop and the scenes, driven by a host
// program. Each frame: Start for behaviours not yet started, physics, Update, animation; objects
// destroyed during the frame go at its end, and so does a scene load asked for during it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float timeStep = 1f / 60;
        public static int frame;
        public static string sceneName;
        internal static string sceneToLoad;
        internal static List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        public static readonly List<string> printed = new List<string>();

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

        public static void Print(string line)
        {
            printed.Add(line);
            Console.WriteLine(line);
        }

        public static void LoadScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Print("Scene '" + name + "' couldn't be loaded: no builder holds it.");
                return;
            }
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            sceneName = name;
            Print("-- scene \"" + name + "\" loaded");
            sceneBuilders[name]();
        }

        // Takes an object and its children out of the scene, to be copied by Instantiate.
        public static GameObject KeepAsPrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            prefab.transform.children.ForEach(child => KeepAsPrefab(child.gameObject));
            return prefab;
        }

        // Sets a field the way Unity's scene loading does, a [SerializeField] private one included.
        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        static List<MonoBehaviour> Scripts() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

        static bool Runs(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;

        static void Start(MonoBehaviour script)
        {
            script.started = true;
            script.Call("Start");
        }

        public static void Step()
        {
            frame++;
            Input.NextFrame();
            for (var waiting = Scripts().Where(s => !s.started).ToList(); waiting.Count > 0; waiting = Scripts().Where(s => !s.started).ToList())
            {
                waiting.ForEach(Start);
            }
            Physics2D.Simulate(timeStep);
            foreach (var script in Scripts())
            {
                if (!Runs(script))
                {
                    continue;
                }
                if (!script.started)
                {
                    Start(script);
                }
                script.Call("Update");
            }
            foreach (var animator in Objects.Select(o => o.GetComponent<Animator>()).Where(a => a != null && a.enabled).ToList())
            {
                animator.Advance(timeStep);
            }
            objects.RemoveAll(o => o.destroyed);
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }
    }
}
