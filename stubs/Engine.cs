// Stand-in for the game engine's runtime (UnityEngine): time, input, GUI, physics, saved data,
// scene loading and the log, with only the members that src/ and player/ call. There is no
// renderer: what the screen would show is kept as text for the player to print. The class Engine
// is not an engine API: it is the frame loop that the engine's player runs, fed by the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only ten keys, where Unity's KeyCode has many more, with other numeric values.
    /// </summary>
    public enum KeyCode { Space, Escape, W, A, S, D, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int mouseButton = -1;
        public static Vector3 mousePosition;
        public static string pressedButton;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static List<string> gui = new List<string>();
        internal static string nextLevel;
        private static int frames;
        private static HashSet<Component> started = new HashSet<Component>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void Load(string name)
        {
            nextLevel = null;
            if (!scenes.ContainsKey(name))
            {
                Debug.Log("Level '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (g && g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            pendingDestroy.Clear();
            started.Clear();
            gui.Clear();
            Application.loadedLevelName = name;
            scenes[name]();
        }

        // Takes a built object out of the scene, as a prefab that Instantiate copies.
        public static void MakePrefab(GameObject prefab) { objects.Remove(prefab); }

        // One frame: Start where it is due, Update, LateUpdate, the destroys, OnGUI, then a new level.
        public static void Step()
        {
            // Time moves a fixed 0.02 s a frame, and deltaTime is always 0.02, unlike Unity, where
            // both follow the real frame rate.
            Time.time = (float)(++frames * 0.02);
            bool more = true;
            while (more)
            {
                more = false;
                foreach (Component c in Components())
                    if (c && started.Add(c)) { Call(c, "Start"); more = true; }
            }
            foreach (Component c in Components()) if (started.Contains(c)) Call(c, "Update");
            foreach (Component c in Components()) if (started.Contains(c)) Call(c, "LateUpdate");
            for (int i = 0; i < pendingDestroy.Count; i++)
                if (pendingDestroy[i].Value <= Time.time)
                {
                    DestroyNow(pendingDestroy[i].Key);
                    pendingDestroy.RemoveAt(i--);
                }
            gui.Clear();
            foreach (Component c in Components()) if (started.Contains(c)) Call(c, "OnGUI");
            pressedButton = null;
            lastKeys = new HashSet<KeyCode>(keys);
            if (nextLevel != null) Load(nextLevel);
        }

        // What the screen shows: the GUI drawn in the last frame, the texts and lines in the scene, and
        // every object with its name, tag and position.
        public static void Show(TextWriter output)
        {
            output.WriteLine("== " + Application.loadedLevelName + " at " + Time.time.ToString("0.00") + " s ==");
            foreach (string line in gui) output.WriteLine(line);
            foreach (GameObject g in objects)
                foreach (Component c in g.components)
                {
                    if (c is TextMesh) output.WriteLine("text " + g.name + ": " + ((TextMesh)c).text);
                    LineRenderer line = c as LineRenderer;
                    if (line != null && line.positions.Length > 0)
                        output.WriteLine("line of " + line.positions.Length + " points around "
                            + line.positions.Aggregate(Vector3.zero, (s, p) => s + p) / line.positions.Length);
                }
            foreach (GameObject g in objects)
                output.WriteLine("object " + g.name + " [" + g.tag + "] " + g.transform.position);
        }

        internal static void Call(Component c, string name)
        {
            string key = c.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
                methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null || !c) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + " in " + key + ": " + e.InnerException.Message); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in g.components) Call(c, "OnDestroy");
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            objects.Remove(g);
        }

        private static List<Component> Components() { return objects.SelectMany(g => g.components).ToList(); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1024 by 768 screen, where Unity reports the real window size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key) && !Engine.lastKeys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return Engine.mouseButton == button; }

        /// <summary>
        /// The value comes back as set, with no smoothing or sensitivity, and an unset axis gives
        /// 0, whereas Unity throws for an axis that its input settings do not define.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            Engine.axes.TryGetValue(axisName, out value);
            return value;
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { Engine.gui.Add("label: " + text); }
        public static void Label(Rect position, Texture image) { Engine.gui.Add("label: [" + image.name + "]"); }
        public static string TextArea(Rect position, string text, int maxLength) { Engine.gui.Add("textarea:\n" + text); return text; }

        /// <summary>
        /// The rectangle is ignored: a button counts as pressed when its text equals pressedButton,
        /// and only the first such button in a frame, since a hit clears pressedButton; Unity
        /// instead tests the mouse against the rectangle.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Engine.gui.Add("button: " + text);
            if (text != Engine.pressedButton) return false;
            Engine.pressedButton = null;
            return true;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        // As in the engine, the level is replaced at the end of the frame.
        public static void LoadLevel(string name) { Engine.nextLevel = name; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    // Saved values, kept in a file so that they survive a restart.
    public static class PlayerPrefs
    {
        // Not an engine member: the file, which tests point at their own.
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "tank-demo", "PlayerPrefs.txt");
        private static Dictionary<string, string> values;
        private static string loadedPath;

        public static string GetString(string key)
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : string.Empty;
        }

        public static int GetInt(string key)
        {
            int value;
            int.TryParse(GetString(key), out value);
            return value;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        /// <summary>
        /// Each set rewrites the whole file at once, where Unity holds changes until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        private static Dictionary<string, string> Values()
        {
            if (loadedPath != path)
            {
                loadedPath = path;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                        values[line.Split('\t')[0]] = line.Substring(line.IndexOf('\t') + 1);
            }
            return values;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        }

        // The nearest box collider on the ray; as in the engine, a ray that starts inside a collider
        // does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            // Only box colliders are tested, where Unity's raycast tests every kind of collider.
            foreach (Object found in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                BoxCollider box = (BoxCollider)found;
                Quaternion inverse = Quaternion.Inverse(box.transform.rotation);
                Vector3 o = inverse * (origin - box.transform.position) - box.center, d = inverse * dir;
                float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(ds[i]) < 1e-6f)
                    {
                        if (Math.Abs(os[i]) > half[i]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || near < 0 || near > maxDistance || (hitInfo.collider != null && near >= hitInfo.distance)) continue;
                hitInfo.distance = near;
                hitInfo.point = origin + dir * near;
                hitInfo.collider = box;
            }
            return hitInfo.collider != null;
        }
    }
}
