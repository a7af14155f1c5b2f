// Stand-in for the Unity engine: objects, components and the scene, written from the scripts' calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components)
            {
                // MemberwiseClone copies every field, private and unserialized ones included,
                // whereas Unity's copy takes only serialized fields and leaves the rest at their
                // initial values.
                var c = (Component)component.MemberwiseClone();
                c.gameObject = copy;
                // Each copy gets lists of its own, as Unity's copies do.
                foreach (var field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(c) != null)
                        field.SetValue(c, System.Activator.CreateInstance(field.FieldType, field.GetValue(c)));
                copy.components.Add(c);
            }
            foreach (var script in copy.components.OfType<MonoBehaviour>())
                script.Call("Awake");
            return copy;
        }

        /// <summary>
        /// Removal and OnDestroy happen at once here; Unity defers destruction to the end of the
        /// frame, and a destroyed object here still compares unequal to null.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (!Engine.scene.Remove(obj))
                return;
            foreach (var script in obj.components.OfType<MonoBehaviour>())
                script.Call("OnDestroy");
        }

        public static void Destroy(GameObject obj, float t)
        {
            Engine.Run(DestroyLater(obj, t));
        }

        static IEnumerator DestroyLater(GameObject obj, float t)
        {
            yield return new WaitForSeconds(t);
            Destroy(obj);
        }

        // The scripts of the given type on the objects in the scene.
        public static T[] FindObjectsOfType<T>()
        {
            return Engine.scene.SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (Engine.scene.Contains(this))
                (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        /// <summary>
        /// An unknown tag gives null here, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.tag == tag);

        /// <summary>
        /// A method that no script has is skipped silently; Unity's SendMessage logs an error by
        /// default when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                script.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Coroutines belong to the Engine, not the script, so they keep running after the object
        /// is destroyed; Unity stops them along with it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);

        internal void Call(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        // There are no parents: local and world position are the same.
        public Vector3 localPosition { get => position; set => position = value; }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
            if (flat > 0 || d.y != 0)
                rotation = Quaternion.Euler(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        }
    }

    // The engine's part, for the example and the tests: prefabs, frames and an empty scene.
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<(IEnumerator routine, float at, int frame)> coroutines = new List<(IEnumerator, float, int)>();
        static int frame;

        // An asset outside the scene: it never runs, and only Instantiate puts copies of it into the scene.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        public static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var script in scripts)
                if (started.Add(script))
                    script.Call("Start");
            foreach (var script in scripts)
                if (scene.Contains(script.gameObject))
                    script.Call("Update");
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
                body.transform.position += body.velocity * dt;
            var due = coroutines.Where(c => c.frame < frame && c.at <= Time.time).ToList();
            coroutines.RemoveAll(due.Contains);
            foreach (var c in due)
                Run(c.routine);
        }

        public static void Clear()
        {
            scene.Clear();
            started.Clear();
            coroutines.Clear();
            Time.time = Time.deltaTime = 0;
        }

        // Runs a coroutine up to its next yield: it resumes after WaitForSeconds' time, else in the next frame.
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }
    }
}
