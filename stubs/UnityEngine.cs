// Stand-in for the Unity engine (UnityEngine), which cannot run here. It is not the engine: it holds
// only the members the game's scripts call, a scene of GameObjects that runs the MonoBehaviour life
// cycle (Awake, Start, Update, coroutines) frame by frame, and Engine, the host's handle to load a
// scene, run frames and feed keys and the pointer. Nothing is drawn; the screen is 1080x1920 pixels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Clones the hierarchy of a GameObject into the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, whereas Unity's Instantiate appends "(Clone)".
            GameObject copy = Engine.Clone(original, new Dictionary<Object, Object>(), null);
            Engine.s_Roots.Add(copy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy);
            return copy;
        }

        /// <summary>
        /// Takes effect at once, whereas Unity destroys at the end of the frame and first calls
        /// OnDisable and OnDestroy; only GameObjects, not components, can be destroyed here.
        /// </summary>
        public static void Destroy(GameObject go)
        {
            if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
            Engine.s_Roots.Remove(go);
            foreach (GameObject o in Engine.Walk(go, false))
            {
                o.m_Destroyed = true;
                o.m_Components.ForEach(c => c.m_Destroyed = true);
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.ActiveObjects().SelectMany(o => o.m_Components).FirstOrDefault(type.IsInstanceOfType);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Components.Add(new RectTransform { m_GameObject = this });
            if (inScene) Engine.s_Roots.Add(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// OnEnable and OnDisable are never called here, unlike Unity, which calls them when
        /// activation changes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            if (value) Engine.Activate(this);
            else foreach (GameObject o in Engine.Walk(this, false)) o.m_Components.OfType<MonoBehaviour>().ToList().ForEach(b => b.m_Routines.Clear());
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { m_GameObject = this };
            m_Components.Add(c);
            Engine.Activate(this);
            return c;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        internal virtual Component CloneTo(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.m_GameObject = go;
            return c;
        }
    }

    /// <summary>World position and scale follow the parent; rotation is kept as set, not combined.</summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        /// <summary>
        /// Matches only a direct child by its exact name; Unity's Find also follows paths such as
        /// "a/b".
        /// </summary>
        public Transform Find(string n) { return m_Children.FirstOrDefault(c => c.name == n); }
        public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set { localPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale); }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        /// <summary>Keeps the world position and scale.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Engine.s_Roots.Remove(gameObject);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else if (!gameObject.m_IsAsset) Engine.s_Roots.Add(gameObject);
            position = pos;
            localScale = p == null ? scale : Divide(scale, p.lossyScale);
            Engine.Activate(gameObject);
        }

        internal override Component CloneTo(GameObject go)
        {
            var t = (Transform)base.CloneTo(go);
            t.m_Parent = null;
            t.m_Children = new List<Transform>();
            return t;
        }
    }

    /// <summary>Every GameObject here has one; anchoredPosition and sizeDelta are kept, not laid out.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public sealed class Coroutine
    {
        internal IEnumerator m_Routine;
        internal float m_ResumeAt;
        internal int m_Frame;
        internal bool m_Done;

        internal void Step()
        {
            m_Frame = Engine.s_Frame;
            if (!m_Routine.MoveNext()) { m_Done = true; return; }
            var wait = m_Routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays a routine; any other yielded value, including a nested
            // IEnumerator or Coroutine, resumes it next frame, whereas Unity waits for a nested
            // routine to finish.
            m_ResumeAt = wait == null ? 0 : Time.time + wait.m_Seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Awoken, m_Started;
        internal List<Coroutine> m_Routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { m_Routine = routine };
            m_Routines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { routine.m_Done = true; }

        internal override Component CloneTo(GameObject go)
        {
            var b = (MonoBehaviour)base.CloneTo(go);
            b.m_Awoken = b.m_Started = false;
            b.m_Routines = new List<Coroutine>();
            return b;
        }
    }

    /// <summary>The host's side: loads the scene, runs frames, feeds input, and clears it all.</summary>
    public static class Engine
    {
        internal static List<GameObject> s_Roots = new List<GameObject>();
        internal static int s_Frame;
        internal static bool s_Building;
        internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static Vector3 s_Pointer;
        internal static bool s_PointerHeld, s_PointerDown, s_PointerUp;
        static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool QuitCalled { get; internal set; }

        /// <summary>Builds a scene as Unity loads one: fields are set first, then the active objects wake.</summary>
        public static void LoadScene(Action build)
        {
            s_Building = true;
            try { build(); }
            finally { s_Building = false; }
            foreach (GameObject root in s_Roots.ToList()) Activate(root);
        }

        /// <summary>
        /// Runs only Start, Update, tweens and coroutines; FixedUpdate, LateUpdate and the other
        /// Unity messages are never called.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            s_Frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all)
                if (Running(b) && !b.m_Started) { b.m_Started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in all)
                if (Running(b) && b.m_Started) Call(b, "Update");
            LeanTween.Tick(deltaTime);
            foreach (MonoBehaviour b in Behaviours())
                foreach (Coroutine c in b.m_Routines.ToList())
                    if (Running(b) && !c.m_Done && c.m_Frame < s_Frame && Time.time >= c.m_ResumeAt) c.Step();
            foreach (MonoBehaviour b in all) b.m_Routines.RemoveAll(c => c.m_Done);
            s_Keys.Clear();
            s_PointerDown = s_PointerUp = false;
        }

        public static void PressKey(KeyCode key) { s_Keys.Add(key); }

        /// <summary>Moves the pointer to a screen point and holds or releases it, for the next frame.</summary>
        public static void SetPointer(Vector3 screenPosition, bool pressed)
        {
            s_Pointer = screenPosition;
            s_PointerDown |= pressed && !s_PointerHeld;
            s_PointerUp |= !pressed && s_PointerHeld;
            s_PointerHeld = pressed;
        }

        /// <summary>Every active GameObject of the scene, in hierarchy order.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            return s_Roots.ToList().SelectMany(r => Walk(r, true));
        }

        public static void Clear()
        {
            foreach (GameObject root in s_Roots.ToList()) Object.Destroy(root);
            s_Roots.Clear();
            Time.time = 0;
            s_Keys.Clear();
            s_PointerHeld = s_PointerDown = s_PointerUp = false;
            QuitCalled = false;
            LeanTween.s_Tweens.Clear();
            Resources.s_Prefabs.Clear();
            PlayerPrefs.s_Values = null;
        }

        internal static IEnumerable<GameObject> Walk(GameObject go, bool activeOnly)
        {
            if (activeOnly && !go.m_ActiveSelf) yield break;
            yield return go;
            foreach (Transform child in go.transform.m_Children.ToList())
                foreach (GameObject o in Walk(child.gameObject, activeOnly)) yield return o;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(o => o.m_Components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Running(MonoBehaviour b)
        {
            return b && b.gameObject.activeInHierarchy;
        }

        static bool InScene(GameObject go)
        {
            while (go.transform.m_Parent != null) go = go.transform.m_Parent.gameObject;
            return !go.m_IsAsset && !go.m_Destroyed;
        }

        /// <summary>Wakes the behaviours that have just become active in the scene.</summary>
        internal static void Activate(GameObject go)
        {
            if (s_Building || !go.activeInHierarchy || !InScene(go)) return;
            foreach (GameObject o in Walk(go, true))
                foreach (MonoBehaviour b in o.m_Components.OfType<MonoBehaviour>().ToList())
                    if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake"); }
        }

        static void Call(MonoBehaviour b, string method)
        {
            var key = (b.GetType(), method);
            if (!s_Methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Methods[key] = m;
            }
            if (m == null) return;
            // As in Unity, an exception in a script is logged and the frame goes on.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        /// <summary>Copies a hierarchy; the copies' fields that pointed into it point at the copy.</summary>
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(source.name, false) { m_ActiveSelf = source.m_ActiveSelf, m_Components = new List<Component>() };
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                Component copy = c.CloneTo(go);
                map[c] = copy;
                go.m_Components.Add(copy);
            }
            go.transform.m_Parent = parent;
            if (parent != null) parent.m_Children.Add(go.transform);
            foreach (Transform child in source.transform.m_Children) Clone(child.gameObject, map, go.transform);
            // Only MonoBehaviour fields are redirected, and only those holding an Object or an
            // Object[]; Unity also remaps references held in List fields and in other components.
            if (parent == null)
                foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
                    for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(b, Remap(f.GetValue(b), map));
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (!(value is Object[] array)) return value;
            var result = (Object[])array.Clone();
            for (int i = 0; i < result.Length; i++)
                if (result[i] is Object e && map.TryGetValue(e, out Object c)) result[i] = c;
            return result;
        }
    }

    /// <summary>Loads the level files shipped in Resources/ and the prefabs that the scene registered.</summary>
    public static class Resources
    {
        internal static Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>();

        /// <summary>Takes a GameObject out of the scene and keeps it as a prefab under its name.</summary>
        public static void Register(GameObject prefab)
        {
            prefab.m_IsAsset = true;
            Engine.s_Roots.Remove(prefab);
            s_Prefabs[prefab.name] = prefab;
        }

        /// <summary>
        /// Besides registered prefabs, only .txt files load, as TextAsset; Unity loads any kind of
        /// asset from any Resources folder.
        /// </summary>
        public static Object Load(string path)
        {
            if (s_Prefabs.TryGetValue(path, out Object prefab)) return prefab;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, or the file PLAYERPREFS_FILE names, a key=value a line.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_Values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                            s_Values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        /// <summary>In screen pixels, as Camera.ScreenToWorldPoint takes it.</summary>
        public static Vector3 mousePosition { get { return Engine.s_Pointer; } }
        public static bool GetKeyDown(KeyCode key) { return Engine.s_Keys.Contains(key); }
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the right (1) and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.s_PointerDown; }
        public static bool GetMouseButton(int button) { return button == 0 && Engine.s_PointerHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.s_PointerUp; }
    }

    /// <summary>An orthographic camera: orthographicSize world units from the screen's middle to its top.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Returns the first Camera on any active object, whereas Unity returns the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

        float Unit { get { return 2 * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Assumes an unrotated orthographic camera; Unity also applies the camera's rotation
            // and perspective.
            return transform.position + new Vector3((p.x - Screen.width / 2f) * Unit, (p.y - Screen.height / 2f) * Unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / Unit + Screen.width / 2f, d.y / Unit + Screen.height / 2f, 0);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Application
    {
        /// <summary>
        /// Only raises a flag for the host; Unity closes the player and ignores the call in the
        /// editor.
        /// </summary>
        public static void Quit() { Engine.QuitCalled = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    }

    /// <summary>Keeps the Euler angles it was made from.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        /// <summary>
        /// Angles are stored as given, so Euler(0, 0, -90).eulerAngles reads back -90, whereas
        /// Unity reads back 270.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: a played clip is written to the console.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// With no clip set this throws, where Unity plays nothing, and isPlaying stays true until
        /// Stop, because no clip ever ends here.
        /// </summary>
        public void Play() { isPlaying = true; Debug.Log("[audio] playing " + clip.name); }
        public void Stop() { if (isPlaying) Debug.Log("[audio] stopped " + clip.name); isPlaying = false; }
        public void PlayOneShot(AudioClip c) { Debug.Log("[audio] " + c.name); }
    }
}
