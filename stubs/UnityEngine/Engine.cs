// Stand-in for the Unity engine (see UnityEngine.csproj): time, input, screen, scenes, saved
// preferences, resources, physics queries and logging, each holding its state plainly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { Escape, Home, F1 }

    public static class Input
    {
        internal static bool mouseDown;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 ever reads as pressed here, while Unity reports every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    /// <summary>No scene files here: loading a level only records the one asked for.</summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string dataPath = System.IO.Path.GetTempPath();
        public static int loadedLevel;
        internal static string levelAsked;
        public static void LoadLevel(string name) { levelAsked = name; }
        public static void LoadLevel(int index) { levelAsked = index.ToString(); }
        public static AsyncOperation LoadLevelAsync(string name) { levelAsked = name; return new AsyncOperation(); }
    }

    /// <summary>Saved preferences, kept in memory.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T fallback) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, string.Empty); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public static class Resources
    {
        /// <summary>The prefab the host registered under this path, else a blank one holding a SpriteRenderer.</summary>
        public static Object Load(string path)
        {
            GameObject prefab;
            // A path with no registered prefab gets a new blank prefab holding a SpriteRenderer,
            // which is then cached and returned on later loads; Unity returns null for a path it
            // cannot find.
            if (!Scene.prefabs.TryGetValue(path, out prefab))
            {
                prefab = Scene.prefabs[path] = new GameObject(path, true);
                prefab.AddComponent<SpriteRenderer>();
            }
            return prefab;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            return Raycast(origin, direction, out hit, float.PositiveInfinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            return Raycast(origin, direction, out hit, distance, ~(1 << 2));
        }

        /// <summary>The nearest enabled box collider of a live object on the mask that the ray meets.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (GameObject go in Scene.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                // Only box colliders are tested here, while Unity tests every collider type.
                if (box == null || !box.enabled || !go.live || (layerMask & 1 << go.layer) == 0) continue;
                Vector3 min, max;
                if (!box.Bounds(out min, out max)) continue;
                float near = 0, far = distance;
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-6f) { if (o[i] < lo[i] || o[i] > hi[i]) far = -1; continue; }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // A ray that starts inside a box hits it at distance 0 here, while Unity's raycast
                // skips colliders that contain the ray's origin.
                if (near <= far && (hit.collider == null || near < hit.distance))
                    hit = new RaycastHit { collider = box, distance = near };
            }
            return hit.collider != null;
        }
    }

    public static class Debug
    {
        internal static readonly List<string> lines = new List<string>();
        public static void Log(object message) { lines.Add(message + string.Empty); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is one fixed identifier for every run, while Unity gives each device its own.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "3f9a61c0d4e27b58"; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A level load: done at once, since no scene files are read.</summary>
    public sealed class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }

    /// <summary>A web or file request: nothing is fetched, and it is done at once.</summary>
    public sealed class WWW : IDisposable
    {
        public readonly string url;
        public WWW(string url) { this.url = url; }
        public void Dispose() { }
    }
}
