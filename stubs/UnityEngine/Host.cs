// Stand-in for the Unity engine (see UnityEngine.csproj): the host that the example and the tests
// drive in place of the engine's player loop. Scenes and prefabs are built in code through it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Empties the scene, the prefabs, the saved preferences and the clock, and seeds Random.</summary>
        public static void Reset(int seed = 0)
        {
            Scene.objects.Clear();
            Scene.destroyQueue.Clear();
            Scene.coroutines.Clear();
            Scene.touching.Clear();
            Scene.prefabs.Clear();
            Scene.frame = 0;
            PlayerPrefs.DeleteAll();
            Debug.lines.Clear();
            GUI.labels.Clear();
            Input.mouseDown = false;
            Input.keysDown.Clear();
            Screen.width = 1280;
            Screen.height = 720;
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Application.levelAsked = null;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Random.rng = new System.Random(seed);
        }

        /// <summary>A new prefab, out of the scene, that Resources.Load returns for this path.</summary>
        public static GameObject Prefab(string path)
        {
            return Scene.prefabs[path] = new GameObject(path, true);
        }

        /// <summary>Presses the mouse at this screen point (from the bottom left) for the next frame.</summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = true;
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void Press(KeyCode key) { Input.keysDown.Add(key); }

        /// <summary>The scene that the game last asked to load, or null.</summary>
        public static string LevelAsked { get { return Application.levelAsked; } }

        /// <summary>The keys that PlayerPrefs holds.</summary>
        public static List<string> SavedKeys { get { return PlayerPrefs.values.Keys.ToList(); } }

        /// <summary>What Debug.Log and print wrote, and the GUI labels of the last frame.</summary>
        public static List<string> Log { get { return Debug.lines; } }
        public static List<string> Labels { get { return GUI.labels; } }

        /// <summary>
        /// One frame of this many unscaled seconds: Start for scripts that have not started, trigger
        /// contacts, Update, coroutines, OnGUI, then what was destroyed goes.
        /// </summary>
        public static void Step(float seconds = 1 / 60f)
        {
            Scene.frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            GUI.labels.Clear();
            foreach (MonoBehaviour b in Scene.Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Scene.Call(b, "Start");
            }
            Triggers();
            foreach (MonoBehaviour b in Scene.Behaviours())
                if (b.started && b.enabled && b.gameObject.live && !b.destroyed) Scene.Call(b, "Update");
            Scene.StepCoroutines();
            foreach (MonoBehaviour b in Scene.Behaviours()) Scene.Call(b, "OnGUI");
            Scene.EndOfFrame();
            Input.mouseDown = false;
            Input.keysDown.Clear();
        }

        /// <summary>Steps frames until this much unscaled time has passed or the condition holds.</summary>
        public static void Run(float seconds, float step = 1 / 30f, System.Func<bool> until = null)
        {
            for (float t = 0; t < seconds && (until == null || !until()); t += step) Step(step);
        }

        static void Triggers()
        {
            var boxes = Scene.objects.Where(o => o.live).Select(o => o.GetComponent<BoxCollider>())
                .Where(c => c != null && c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    Vector3 amin, amax, bmin, bmax;
                    if (!(a.isTrigger || b.isTrigger) || !a.Bounds(out amin, out amax) || !b.Bounds(out bmin, out bmax)) continue;
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    now.Add((a, b));
                    if (Scene.touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Scene.Call(s, "OnTriggerEnter", b);
                    foreach (MonoBehaviour s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Scene.Call(s, "OnTriggerEnter", a);
                }
            Scene.touching.Clear();
            Scene.touching.UnionWith(now);
        }
    }
}
