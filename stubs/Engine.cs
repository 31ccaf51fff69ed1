// Stand-in for the Unity engine (UnityEngine), kept plain: objects, components and scripts, the
// frame loop that host/ drives in the Unity player's place, scene loads, time, touch input and
// PlayerPrefs. It has only what src/ and host/ call.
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
        public string name;

        /// <summary>
        /// Only a GameObject can be copied here, since the cast throws for a component, which Unity
        /// would copy along with its object. Each copy is also logged, which Unity does not do.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Clone((GameObject)original, map);
            clone.name += "(Clone)";
            // As in Unity, links between the copied objects point at the copies.
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy))
                            f.SetValue(c, copy);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Loop.log.WriteLine("instantiate " + clone.name);
            return clone;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var copy = c.Copy();
                if (copy is MonoBehaviour b) b.started = false;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in original.transform.children)
                Clone(child.gameObject, map).transform.SetParent(clone.transform);
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null) Loop.destroyed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        public static Object FindObjectOfType(Type type) =>
            Loop.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, gone;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Loop.objects.Add(this);
        }

        public bool active { get => activeSelf; set => SetActive(value); }
        /// <summary>
        /// Only the flag is set. Unity would also send OnEnable or OnDisable, which this stub never
        /// calls.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !gone && activeInHierarchy;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        // A class of this assembly (the ad stand-ins) or of the game's scripts, Assembly-CSharp.
        public Component AddComponent(string className) => Add((Component)Activator.CreateInstance(
            Type.GetType(className) ?? Type.GetType(className + ", Assembly-CSharp", true)));

        Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T);
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();

        public void SendMessage(string methodName)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(b => Loop.Method(b, methodName) != null).ToList();
            if (receivers.Count == 0) Debug.Log("SendMessage " + methodName + " has no receiver!");
            foreach (var b in receivers) Loop.Call(b, methodName);
        }

        public static GameObject Find(string name) => Loop.objects.FirstOrDefault(o => o.live && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Animation animation => gameObject.animation;
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine_Auto(IEnumerator routine) => Loop.Resume(new Loop.Coroutine { owner = this, routine = routine });
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // Like Unity's, a new parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                var r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = (parent == null ? value : parent.rotation.inverse * value).normalized;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Loop.objects.Where(o => o.live && o.tag == "MainCamera")
            .Select(o => o.camera).FirstOrDefault(c => c != null);
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] => states[name];

        public bool Play(string animation)
        {
            if (!states.ContainsKey(animation))
                Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
            return states.ContainsKey(animation);
        }
    }

    public class AudioClip : Object
    {
    }

    // Plays nothing: each clip played is printed by its name, so what is heard can be followed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Unity plays audio, but here Play and PlayOneShot only write the clip's name, and Stop
        /// does nothing, so the log never shows music stopping.
        /// </summary>
        public void Play() => Loop.log.WriteLine("sound " + clip.name);
        public void Stop() { }
        public void PlayOneShot(AudioClip oneShot) => Loop.log.WriteLine("sound " + oneShot.name);
    }

    public static class Debug
    {
        public static void Log(object message) => Loop.log.WriteLine(message);
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed, where Unity reports the real display's size.
        /// </summary>
        public static int width = 1024, height = 768;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
        public float deltaTime;
    }

    // The host sets the touches and keys of each frame; positions are from the screen's bottom-left.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly List<KeyCode> keysDown = new List<KeyCode>();
        public static int touchCount => touches.Length;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal bool isDone;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Loop.pending = name ?? "";

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return Loop.loading = new AsyncOperation();
        }

        public static void Quit() => Loop.quit = true;
        /// <summary>
        /// The address is written to the log instead of being opened, as Unity would open it.
        /// </summary>
        public static void OpenURL(string url) => Loop.log.WriteLine("open " + url);
    }

    // Kept as "key=value" lines in the file at path, read once and written at each change, so
    // values outlast the run as Unity's do.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        internal static string valuesPath;

        static Dictionary<string, int> Values
        {
            get
            {
                if (valuesPath != path)
                {
                    valuesPath = path;
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? value : 0;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    // The Unity player's frame loop and scene registry, driven by host/.
    public static class Loop
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static TextWriter log = Console.Out;
        public static bool quit;
        internal static string pending;
        internal static AsyncOperation loading;
        internal static readonly List<Object> destroyed = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal class Coroutine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal float wakeAt;
            internal AsyncOperation waitFor;
        }

        // One frame: Start once, Update, coroutines, trigger checks and OnGUI for every live script;
        // then what Destroy and LoadLevel asked for.
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var scripts = Live<MonoBehaviour>();
            foreach (var b in scripts.Where(b => !b.started && b.gameObject.live))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine_Auto(routine);
            }
            foreach (var b in scripts.Where(b => b.gameObject.live)) Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (c.owner.gameObject.gone) coroutines.Remove(c);
                else if (c.owner.gameObject.live && Time.time >= c.wakeAt && (c.waitFor == null || c.waitFor.isDone))
                {
                    coroutines.Remove(c);
                    Resume(c);
                }
            Physics.CheckTriggers();
            GUI.drawn.Clear();
            foreach (var b in scripts.Where(b => b.gameObject.live))
            {
                GUI.matrix = Matrix4x4.identity;
                GUI.skin = null;
                Call(b, "OnGUI");
            }
            GUI.tap = null;
            foreach (var o in destroyed.ToList())
                if (o is GameObject go) Remove(go);
                else if (o is Component c) c.gameObject.components.Remove(c);
            destroyed.Clear();
            var scene = pending;
            pending = null;
            if (scene != null) Load(scene);
        }

        internal static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext()) return;
            c.wakeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            c.waitFor = c.routine.Current as AsyncOperation;
            coroutines.Add(c);
        }

        // Every object that DontDestroyOnLoad did not keep goes, then the scene is built anew.
        public static void Load(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Remove(o);
            log.WriteLine("scene " + name);
            scenes[name]();
            if (loading != null) loading.isDone = true;
            loading = null;
        }

        // Starts the player anew: no objects, no time passed, PlayerPrefs read again from their file.
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Remove(o);
            coroutines.Clear();
            destroyed.Clear();
            pending = null;
            quit = false;
            PlayerPrefs.valuesPath = null;
            Time.time = 0;
            Time.timeScale = 1;
        }

        // A prefab: an asset that nothing runs, finds or hits until Instantiate copies it.
        public static void Asset(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (var child in prefab.transform.children) Asset(child.gameObject);
        }

        static void Remove(GameObject go)
        {
            go.gone = true;
            objects.Remove(go);
            go.transform.SetParent(null);
            foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
        }

        // The components of a kind on live objects: active in the hierarchy and not destroyed.
        internal static List<T> Live<T>() => objects.Where(o => o.live).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static MethodInfo Method(MonoBehaviour b, string name, params Type[] types) =>
            b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);

        // As in Unity, an exception in a script is logged and the frame goes on.
        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            try
            {
                return Method(b, name, args.Select(a => a.GetType()).ToArray())?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + name);
                return null;
            }
        }
    }
}
