// Stand-in for the Unity engine (namespace UnityEngine), not the engine: the frame loop that a host
// drives by hand, time, mouse input, the camera, saved settings, sound, sprites and text.
// Nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's handle on the stand-in: one Step() a frame, Reset() for an empty scene.
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<KeyValuePair<GameObject, float>> doomed = new List<KeyValuePair<GameObject, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public const float frameTime = 0.02f;

        // Takes an object and its children out of the scene, as a prefab: never updated, found,
        // hit or moved; Instantiate makes scene copies of it.
        public static void Prefab(GameObject g)
        {
            roots.Remove(g);
            g.prefab = true;
        }

        // Empties the scene and the frame clock.
        public static void Reset()
        {
            roots.Clear();
            doomed.Clear();
            Time.time = 0;
            Time.deltaTime = frameTime;
            Input.SetMouse(0, 0, false);
            Input.next();
            Physics2D.ignored.Clear();
        }

        // One frame: OnEnable then Start for scripts not yet started, Update on every enabled
        // script of an active object, one physics step, then the Destroys that are due.
        public static void Step()
        {
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            Input.next();

            var scripts = new List<MonoBehaviour>();
            foreach (GameObject g in scene())
                foreach (Component c in g.components)
                    if (c is MonoBehaviour m && m.enabled)
                        scripts.Add(m);
            List<MonoBehaviour> fresh = scripts.FindAll(m => !m.started);
            foreach (MonoBehaviour m in fresh)
            {
                m.started = true;
                call(m, "OnEnable");
            }
            foreach (MonoBehaviour m in fresh)
                call(m, "Start");
            foreach (MonoBehaviour m in scripts)
                if (m.enabled && m.gameObject.activeInHierarchy)
                    call(m, "Update");

            Physics2D.step();

            foreach (var d in doomed.FindAll(d => d.Value <= Time.time + 0.0001f))
            {
                doomed.Remove(d);
                kill(d.Key);
            }
        }

        internal static void call(MonoBehaviour m, string method)
        {
            string key = m.GetType().FullName + "." + method;
            if (!methods.TryGetValue(key, out MethodInfo info))
                methods[key] = info = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                try { info.Invoke(m, null); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        // Every active scene object, depth first.
        internal static List<GameObject> scene()
        {
            var list = new List<GameObject>();
            foreach (GameObject r in roots.ToArray())
                if (r.activeSelf && !r.prefab)
                    list.AddRange(r.tree());
            return list;
        }

        internal static void destroy(GameObject g, float t)
        {
            doomed.Add(new KeyValuePair<GameObject, float>(g, Time.time + t));
        }

        static void kill(GameObject g)
        {
            if (g.dead)
                return;
            foreach (Transform c in g.transform.children.ToArray())
                kill(c.gameObject);
            g.transform.parent = null;
            roots.Remove(g);
            g.dead = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.frameTime;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        static bool pressed, held, down, up;

        public static Vector3 mousePosition { get; private set; }

        // Set by the host: the mouse's screen point and whether button 0 is pressed.
        public static void SetMouse(float x, float y, bool press)
        {
            mousePosition = new Vector3(x, y, 0);
            pressed = press;
        }

        internal static void next()
        {
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    public sealed class Camera
    {
        public static Camera main { get; } = new Camera();

        // Screen x, y are world x, y.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    // Integer settings kept in a small text file, one "key=value" a line.
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        // Set by the host or a test; the values are read from the new file.
        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> all()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v))
                            values[line.Substring(0, eq)] = v;
                    }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue) { return all().TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { all()[key] = value; }
        public static void Save() { File.WriteAllLines(file, all().Select(kv => kv.Key + "=" + kv.Value)); }
    }

    public class AudioSource : Behaviour
    {
        // Plays nothing: writes the clip's name as a line to standard output.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            Console.WriteLine(clip.name);
        }
    }

    // A named placeholder: no sound data.
    public class AudioClip : Object { }

    // A named placeholder: no image data.
    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        // The state it was last told to play.
        public int state;

        public void Play(int stateNameHash) { state = stateNameHash; }

        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name)
                h = h * 31 + c;
            return h;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool enabled = true;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
