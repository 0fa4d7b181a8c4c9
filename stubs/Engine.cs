// Stand-in for the Unity engine: the player loop and the scenes, which the real engine runs by itself.
// Engine.Scene and Engine.Run are the host's part and have no public form in the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double until;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static double clock;
        static int frame;

        // Registers the code that builds a scene, as the build's scene list would hold it.
        public static void Scene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        // Runs frames of 0.02 s: Start once and Update for each running behaviour, then the coroutines,
        // the invokes and the asynchronous loads that are due. Game time advances by the frame times
        // Time.timeScale, so nothing that waits for it goes on while timeScale is 0.
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / 0.02); n > 0; n--)
            {
                frame++;
                Time.deltaTime = 0.02f * Time.timeScale;
                clock += Time.deltaTime;
                foreach (var behaviour in objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
                {
                    if (!Runs(behaviour)) continue;
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        if (behaviour.Call(behaviour.Find("Start", 0), null) is IEnumerator start) behaviour.StartCoroutine(start);
                    }
                    if (Runs(behaviour)) behaviour.Call(behaviour.Find("Update", 0), null);
                }
                foreach (var routine in routines.ToArray())
                    if (routines.Contains(routine) && routine.frame < frame && Runs(routine.owner)
                        && (routine.wait is AsyncOperation load ? load.isDone : clock + 1e-4 >= routine.until))
                        Step(routine);
                foreach (var invoke in invokes.ToArray())
                    if (clock + 1e-4 >= invoke.at && Runs(invoke.owner) && invokes.Remove(invoke))
                        invoke.owner.Call(invoke.owner.Find(invoke.method, 0), null);
                foreach (var operation in operations.ToArray())
                    if ((operation.progress = Math.Min(1, operation.progress + 0.25f)) == 1)
                    {
                        operation.isDone = true;
                        Application.LoadLevel(operation.scene);
                    }
            }
        }

        static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            if (!routine.body.MoveNext()) { routines.Remove(routine); return; }
            routine.wait = routine.body.Current;
            routine.until = clock + ((routine.wait as WaitForSeconds)?.seconds ?? 0);
        }

        // Destroys the current objects and builds the scene; an index with no code gives an empty scene.
        internal static void Load(int index)
        {
            foreach (var o in objects.ToArray()) Object.Destroy(o);
            routines.Clear();
            invokes.Clear();
            operations.Clear();
            scenes.TryGetValue(index, out var scene);
            Application.loadedLevel = index;
            Application.loadedLevelName = scene.name;
            scene.build?.Invoke();
        }
    }
}
