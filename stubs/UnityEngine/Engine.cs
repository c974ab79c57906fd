// Stand-in for the Unity engine, not Unity itself: the objects, components, messages, coroutines and
// frames that the scripts in src/ use, with only the members they call. The start in example/ drives
// it through Engine. There is no hierarchy (localPosition is position), no rendering and no real physics.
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
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static GameObject Instantiate(GameObject original) => original.Clone();

        public static void Destroy(Object o)
        {
            if (o is GameObject gameObject) gameObject.Remove();
            else ((Component)o).Remove();
        }

        public static void DestroyImmediate(Object o) => Destroy(o);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Unity's messages: found by name on the script, whatever their access.
        internal void Send(string message, params object[] args)
        {
            if (destroyed) return;
            try { GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args); }
            catch (TargetInvocationException e) { Engine.Report(this, message, e.InnerException); }
        }

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }

        internal void Wake()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (gameObject.activeSelf) Send("OnEnable");
        }

        internal void Remove()
        {
            if (destroyed) return;
            if (awoken && gameObject.activeSelf) Send("OnDisable");
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = new Vector3(1f, 1f, 1f);
        public Vector3 localPosition { get => position; set => position = value; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf && !Engine.loading) component.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            foreach (var component in components.ToList())
            {
                if (value) component.Wake();
                else if (component.awoken) component.Send("OnDisable");
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);

        // The copy keeps the field values, and the references to other objects, of each component.
        internal GameObject Clone()
        {
            var copy = new GameObject(name + "(Clone)") { tag = tag };
            copy.components.Clear();
            foreach (var component in components)
            {
                var twin = component.CopyTo(copy);
                copy.components.Add(twin);
                if (twin is Transform transform) copy.transform = transform;
            }
            foreach (var component in copy.components.ToList()) component.Wake();
            return copy;
        }

        internal void Remove()
        {
            if (destroyed) return;
            foreach (var component in components.ToList()) component.Remove();
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    /// <summary>Not Unity: the start's handle on the stand-in, to run frames and report contacts.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int due)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        internal static bool loading;
        static int frame;

        internal static List<T> Live<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Report(Component script, string where, Exception e) =>
            Console.WriteLine($"{e.GetType().Name}: {e.Message} ({script.GetType().Name}.{where})");

        // Runs a coroutine to its next yield; WaitForSeconds resumes it once that much game time has passed.
        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner || !owner.gameObject.activeSelf) return;
            try { if (!routine.MoveNext()) return; }
            catch (Exception e) { Report(owner, "coroutine", e); return; }
            int frames = routine.Current is WaitForSeconds wait ? (int)Math.Ceiling(wait.seconds / Time.deltaTime - 0.001) : 1;
            routines.Add((owner, routine, frame + frames));
        }

        static void Each(string message)
        {
            foreach (var script in Live<MonoBehaviour>())
                if (script.gameObject.activeSelf) script.Send(message);
        }

        /// <summary>
        /// One frame of Time.deltaTime. A scene load asked for during it is done at its end; then new
        /// scripts get Start, so they have started before the next command and the next frame.
        /// </summary>
        public static void Step()
        {
            frame++;
            Each("FixedUpdate");
            foreach (var body in Live<Rigidbody2D>())
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0f) * Time.deltaTime;
            Each("Update");
            foreach (var entry in routines.Where(r => r.due <= frame).ToList())
            {
                routines.Remove(entry);
                Run(entry.owner, entry.routine);
            }
            Each("LateUpdate");
            Input.EndFrame();
            SceneManager.LoadPending();
            foreach (var script in Live<MonoBehaviour>())
                if (!script.started && script.gameObject.activeSelf) { script.started = true; script.Send("Start"); }
        }

        // Makes a scene's objects with its registered code, then wakes them as Unity's loader does.
        internal static void Load(Action make)
        {
            foreach (var o in objects.Where(o => !o.kept).ToList()) o.Remove();
            int first = objects.Count;
            loading = true;
            make();
            loading = false;
            foreach (var o in objects.Skip(first).Where(o => o.activeSelf).ToList())
                foreach (var component in o.components.ToList()) component.Wake();
        }

        /// <summary>A contact between two active objects. A solid contact also stops both bodies' vertical motion.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider2D colliderA = a.GetComponent<Collider2D>(), colliderB = b.GetComponent<Collider2D>();
            if (colliderA?.isTrigger == true || colliderB?.isTrigger == true)
            {
                foreach (var message in new[] { "OnTriggerEnter2D", "OnTriggerStay2D" })
                {
                    Tell(a, message, colliderB);
                    Tell(b, message, colliderA);
                }
                return;
            }
            foreach (var body in new[] { a, b }.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null))
                body.velocity.y = 0f;
            Tell(a, "OnCollisionEnter2D", new Collision2D { collider = colliderB, gameObject = b });
            Tell(b, "OnCollisionEnter2D", new Collision2D { collider = colliderA, gameObject = a });
        }

        static void Tell(GameObject target, string message, object other)
        {
            foreach (var component in target.components.ToList()) component.Send(message, other);
        }

        /// <summary>Removes every object, kept ones too, and the input, for a fresh game.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) o.Remove();
            Input.Clear();
        }
    }
}
