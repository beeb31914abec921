// The host side of the stand-in engine, in Unity's place: scenes, the frame loop, messages by
// name, activation, coroutines, destroys and clones. The example drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<string> s_Labels = new List<string>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        internal static string s_Scene, s_Pending;
        internal static bool s_Loading;
        internal static int s_Frame;

        // A fresh start: no objects, time at zero, no input, PlayerPrefs read again from their file.
        internal static void Reset()
        {
            Clear();
            s_Frame = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Load();
        }

        static void Clear()
        {
            foreach (var go in s_Objects.ToArray()) DestroyNow(go);
            s_Coroutines.Clear();
            s_Destroys.Clear();
            s_Labels.Clear();
            Physics.s_Touching.Clear();
            s_Pending = null;
        }

        // Replaces every object with the scene's; they wake once the builder has filled their fields.
        internal static void LoadScene(string name)
        {
            s_Pending = null;
            if (!s_Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            Clear();
            s_Scene = name;
            s_Loading = true;
            s_Scenes[name]();
            s_Loading = false;
            Console.WriteLine("scene: " + name);
            foreach (var go in s_Objects.ToArray())
                if (!(go.transform.m_Parent is Transform)) Wake(go);
        }

        internal static void Frame()
        {
            s_Frame++;
            Time.Advance();
            Broadcast("Start");
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame here, followed by one Physics.Step with
                // the frame's deltaTime; Unity runs FixedUpdate zero or more times a frame to keep
                // a fixed timestep.
                Broadcast("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Broadcast("Update");
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done || !Ready(c)) continue;
                if (Alive(c)) Step(c);
                else c.m_Done = true;
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Labels.Clear();
            // OnGUI runs once a frame here, right after the labels are cleared; Unity may call
            // OnGUI several times a frame, once for each GUI event.
            Broadcast("OnGUI");
            foreach (var due in s_Destroys.FindAll(d => d.Value <= Time.time))
            {
                s_Destroys.Remove(due);
                DestroyNow(due.Key);
            }
            if (s_Pending != null) LoadScene(s_Pending);
        }

        static void Broadcast(string message)
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (var go in s_Objects)
                foreach (var c in go.m_Components)
                    if (c is MonoBehaviour b) behaviours.Add(b);
            foreach (var b in behaviours)
            {
                if (!b || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (message == "Start")
                {
                    if (b.m_Started) continue;
                    b.m_Started = true;
                }
                Call(b, message);
            }
        }

        // Awake (once) then OnEnable for each script, parents before children.
        static void Wake(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour b) || !b || !go.activeInHierarchy) continue;
                if (!b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Call(b, "Awake");
                }
                if (b && b.enabled && go.activeInHierarchy) Call(b, "OnEnable");
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) Wake(child.gameObject);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.m_Active = value;
            if (s_Loading || was == go.activeInHierarchy) return;
            // Deactivation stops the coroutines of scripts no longer active in the hierarchy but
            // calls no OnDisable, which Unity calls on each enabled script that becomes inactive.
            if (value) Wake(go);
            else
                foreach (var c in s_Coroutines)
                    if (!c.m_Owner.gameObject.activeInHierarchy) c.m_Done = true;
        }

        // Calls the named method, private or public, if the script has one taking these arguments.
        internal static bool Call(Component target, string name, params object[] args)
        {
            string key = target.GetType().FullName + "." + name + "/" + args.Length;
            MethodInfo method;
            if (!s_Methods.TryGetValue(key, out method))
            {
                for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
                    foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == args.Length) method = m;
                s_Methods[key] = method;
            }
            if (method == null) return false;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Error(e.InnerException); }
            return true;
        }

        internal static bool Message(GameObject go, string name, params object[] args)
        {
            bool received = false;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour && c && go.activeInHierarchy) received |= Call(c, name, args);
            return received;
        }

        // An exception thrown by a script is printed and the frame goes on.
        internal static void Error(Exception e)
        {
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { m_Routine = routine, m_Owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                coroutine.m_Done = true;
                return coroutine;
            }
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in s_Coroutines)
                if (c.m_Routine == routine) c.m_Done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_Frame == s_Frame) return false;
            if (c.m_Wait is Coroutine inner) return inner.m_Done;
            return !(c.m_Wait is WaitForSeconds) || Time.time >= c.m_Until;
        }

        // Runs to the next yield; a coroutine that ends resumes at once those that wait on it.
        static void Step(Coroutine c)
        {
            c.m_Frame = s_Frame;
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Error(e); more = false; }
            if (more)
            {
                c.m_Wait = c.m_Routine.Current;
                if (c.m_Wait is WaitForSeconds wait) c.m_Until = Time.time + wait.m_Seconds;
                return;
            }
            c.m_Done = true;
            foreach (var waiting in s_Coroutines.ToArray())
                if (!waiting.m_Done && waiting.m_Wait == c && Alive(waiting)) Step(waiting);
        }

        static bool Alive(Coroutine c) { return c.m_Owner && c.m_Owner.gameObject.activeInHierarchy; }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            obj.m_Destroyed = true;
            if (obj is Component component) component.gameObject.m_Components.Remove(component);
            if (!(obj is GameObject go)) return;
            foreach (var child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
            foreach (var c in go.m_Components)
            {
                if (c is MonoBehaviour b && b.m_Awoken) Call(b, "OnDestroy");
                c.m_Destroyed = true;
            }
            if (go.transform.m_Parent is Transform parent) parent.m_Children.Remove(go.transform);
            s_Objects.Remove(go);
        }

        // Clones the object with its children and components, named Name(Clone); the clone wakes
        // like any newly active object.
        internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject go = CloneTree(source, parent, clones);
            go.name = source.name + "(Clone)";
            if (place)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            if (!s_Loading && go.activeInHierarchy) Wake(go);
            return (T)clones[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, m_Active = source.m_Active };
            clones[source] = go;
            clones[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.SetParent(parent);
            foreach (var c in source.m_Components)
            {
                if (c is Transform) continue;
                Component copy = c.Clone();
                copy.m_GameObject = go;
                if (copy is MonoBehaviour b) b.m_Awoken = b.m_Started = false;
                if (copy is Animator animator) animator.m_Parameters = new Dictionary<string, object>(animator.m_Parameters);
                go.m_Components.Add(copy);
                clones[c] = copy;
            }
            foreach (var child in source.transform.m_Children) CloneTree(child.gameObject, go.transform, clones);
            return go;
        }
    }
}
