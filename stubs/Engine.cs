// Stand-in for the Unity engine's core (UnityEngine, UnityEngine.SceneManagement): objects, components,
// transforms, coroutines, scenes and the frame loop. Engine is the host's handle: it registers the
// scene builders and runs one frame at a time, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a GameObject with its components and children; the copy is active.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, and the clone is always made active, unlike
            // Unity, which also accepts a component and keeps the original's active state.
            GameObject copy = ((GameObject)(Object)original).Copy(null);
            copy.name += "(Clone)";
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        // The object goes at the end of the frame in which t seconds of game time have passed.
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject can be destroyed here, and no OnDestroy message is sent, unlike
            // Unity, which can also destroy a single component and calls OnDestroy.
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable message is sent here, unlike Unity, which sends them when
            // the active state changes.
            active = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here but at the start of the next Engine.Frame, unlike Unity,
            // which calls it at once when the object is active.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, unlike Unity, which throws.
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.CopyFrom(transform, parent);
            foreach (Component component in components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        // Runs the routine up to its first yield now; Engine resumes it after each Update.
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A child's position is its parent's position plus its own offset; scale and rotation are its own.
    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 offset;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? offset : parent.position + offset; }
            set { offset = parent == null ? value : value - parent.position; }
        }

        // Keeps the world position, as Unity does by default.
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            position = world;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        internal void CopyFrom(Transform original, Transform parent)
        {
            this.parent = parent;
            parent?.children.Add(this);
            offset = original.offset;
            localScale = original.localScale;
            rotation = original.rotation;
        }
    }

    public static class Engine
    {
        // The code that builds each scene, by build index, as Unity would load it from its file.
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static float fixedTime;
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wake;
            public int frame;
        }

        // One frame of the given length, in Unity's order.
        public static void Frame(float seconds)
        {
            frame++;
            if (SceneManager.pending is int index)
            {
                SceneManager.pending = null;
                foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                {
                    // Removed objects get no OnDestroy message here, unlike Unity, which sends it
                    // to the scripts of a scene being unloaded.
                    Remove(o);
                }
                SceneManager.active = index;
                Scenes[index]();
            }
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.awake).ToList()).Count > 0;)
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.awake = true;
                    Send(b, "Awake");
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
            {
                Behaviours().ForEach(b => Send(b, "FixedUpdate"));
                Physics.Step();
            }
            Behaviours().ForEach(b => Send(b, "Update"));
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.gameObject.destroyed)
                {
                    routines.Remove(r);
                }
                else if (r.frame < frame && Time.time >= r.wake - 1e-4f)
                {
                    Resume(r);
                }
            }
            Behaviours().ForEach(b => Send(b, "LateUpdate"));
            foreach (var due in destroys.Where(d => Time.time >= d.due - 1e-4f).ToList())
            {
                destroys.Remove(due);
                Remove(due.obj);
            }
        }

        // Drops every object, routine and pending load, and sets the clock back, as a fresh launch.
        public static void Clear()
        {
            objects.ToList().ForEach(Remove);
            destroys.Clear();
            routines.Clear();
            SceneManager.pending = null;
            Time.time = fixedTime = 0f;
            Time.timeScale = 1f;
            Input.touches = new Touch[0];
        }

        internal static void Resume(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            if (!routines.Contains(r))
            {
                routines.Add(r);
            }
            r.wake = Time.time + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0f);
            r.frame = frame;
        }

        // Sends a message to every enabled script on an active object, as Unity finds it: by name.
        internal static void Message(GameObject target, string name, object argument)
        {
            if (target.activeInHierarchy)
            {
                target.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList().ForEach(b => Send(b, name, argument));
            }
        }

        static void Send(MonoBehaviour target, string name, params object[] arguments)
        {
            MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            o.transform.children.ForEach(child => Remove(child.gameObject));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // A load takes effect at the start of the next frame (Engine.Frame).
    public static class SceneManager
    {
        internal static int? pending;
        internal static int active;

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }
    }
}
