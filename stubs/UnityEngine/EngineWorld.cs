// Part of the engine stand-in (no engine counterpart): the world the frame loop runs. It keeps the scene
// objects, calls the MonoBehaviour life cycle by name (private methods too), runs coroutines, InvokeRepeating
// calls and end-of-frame destroys, and copies object trees for Instantiate. Exceptions thrown by a
// script are logged as errors and the loop goes on, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class EngineWorld
    {
        private const BindingFlags k_Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private class InvokeCall
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
        }

        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> s_DelayedDestroy = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

        // ---- scene registry ----

        /// <summary>Removes by reference: destroyed objects compare equal to each other.</summary>
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
            {
                list.RemoveAt(i);
            }
        }

        /// <summary>A new object, or one whose parent was taken away (a child is never a root).</summary>
        internal static void AddRoot(GameObject go)
        {
            s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            RemoveRef(s_Roots, go);
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject r in s_Roots)
            {
                if (ReferenceEquals(r, go))
                {
                    return i;
                }
                if (!r.m_IsAsset)
                {
                    i++;
                }
            }
            return -1;
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            RemoveRef(s_Roots, go);
            s_Roots.Insert(Mathf.Clamp(index, 0, s_Roots.Count), go);
        }

        internal static List<GameObject> SceneRoots()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in s_Roots)
            {
                if (!r.m_IsAsset && !r.m_Destroyed)
                {
                    list.Add(r);
                }
            }
            return list;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in SceneRoots())
            {
                AddTree(r.transform, list);
            }
            return list;
        }

        private static void AddTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.m_Children)
            {
                AddTree(c, list);
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject r in SceneRoots())
                {
                    if (r.name != first)
                    {
                        continue;
                    }
                    Transform t = slash < 0 ? r.transform : r.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    list.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }

        // ---- components and activation ----

        internal static Component AddComponent(GameObject go, Type type, bool fillFields)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + (type == null ? "null" : type.FullName) + " is not a component type that can be added");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is ParticleSystem && go.GetComponent<ParticleSystemRenderer>() == null)
            {
                // As in the engine, a particle system comes with its renderer.
                AddComponent(go, typeof(ParticleSystemRenderer), fillFields);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                s_Behaviours.Add(mb);
            }
            if (fillFields)
            {
                // Unity builds no placeholder objects, but here a new script's empty references
                // are filled in (see FillSerializedFields) before Awake runs. Copies made by
                // CloneTree pass false and take the copied values instead.
                FillSerializedFields(c, 0);
            }
            if (mb != null && go.activeInHierarchy)
            {
                Wake(mb);
            }
            return c;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value)
            {
                return;
            }
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            if (was != go.activeInHierarchy)
            {
                Propagate(go, !was);
            }
        }

        internal static void OnHierarchyChanged(GameObject go, bool wasActive)
        {
            if (wasActive != go.activeInHierarchy)
            {
                Propagate(go, !wasActive);
            }
        }

        private static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || go.activeInHierarchy != active)
                {
                    continue;
                }
                if (active)
                {
                    Wake(mb);
                }
                else
                {
                    if (mb.m_Enabled && mb.m_Awoken)
                    {
                        Call(mb, "OnDisable");
                    }
                    StopCoroutines(mb, null, null, null);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf && child.gameObject.activeInHierarchy == active)
                {
                    Propagate(child.gameObject, active);
                }
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.m_Awoken || mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            Call(mb, mb.m_Enabled ? "OnEnable" : "OnDisable");
        }

        // ---- life-cycle calls ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                foreach (MethodInfo c in t.GetMethods(k_Instance | BindingFlags.DeclaredOnly))
                {
                    int n = c.GetParameters().Length;
                    if (c.Name == name && !c.IsAbstract && !c.IsGenericMethodDefinition && n <= 1
                        && (m == null || n == 0))
                    {
                        m = c;
                    }
                }
            }
            s_Methods[key] = m;
            return m;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
            {
                return;
            }
            try
            {
                object result = m.Invoke(mb, null);
                // Unity refuses Update and LateUpdate as coroutines, but here any life-cycle
                // method called by name that returns an IEnumerator starts one.
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine, null);
                }
            }
            catch (TargetInvocationException e)
            {
                LogScriptException(mb, name, e.InnerException ?? e);
            }
        }

        private static void LogScriptException(MonoBehaviour mb, string where, Exception e)
        {
            // Only the top three lines of the stack trace go into the log, where Unity's console
            // keeps the whole trace.
            string[] stack = (e.StackTrace ?? "").Split('\n');
            string top = string.Join("\n", stack, 0, Math.Min(stack.Length, 3)).Trim();
            Debug.LogError(e.GetType().Name + " in " + mb.GetType().Name + "." + where + " (" + SafeName(mb) + "): " + e.Message + "\n" + top);
        }

        private static string SafeName(Object o)
        {
            Component c = o as Component;
            return c != null && !ReferenceEquals(c.m_GameObject, null) ? c.m_GameObject.name : o.name;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy;
        }

        // ---- the frame ----

        internal static void RunFrame(float step)
        {
            // Unlike Unity's player loop, no FixedUpdate, physics step or OnGUI runs here. Start,
            // Update and LateUpdate are the only per-frame messages.
            Time.Advance(step);
            for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
            {
                if (Time.time >= s_DelayedDestroy[i].Key)
                {
                    s_PendingDestroy.Add(s_DelayedDestroy[i].Value);
                    s_DelayedDestroy.RemoveAt(i);
                }
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && mb.m_Awoken && Runs(mb))
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && Runs(mb))
                {
                    Call(mb, "Update");
                }
            }
            RunInvokes();
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && Runs(mb))
                {
                    Call(mb, "LateUpdate");
                }
            }
            ResumeCoroutines(true);
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null on " + SafeName(owner));
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + SafeName(owner) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine co, IEnumerator routine, string methodName)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner != owner)
                {
                    continue;
                }
                bool match = co != null ? c == co
                    : routine != null ? c.m_Root == routine
                    : methodName != null ? c.m_MethodName == methodName
                    : true;
                if (match)
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                }
            }
        }

        private static void Step(Coroutine co)
        {
            while (co.m_Stack.Count > 0 && !co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogScriptException(co.m_Owner, "coroutine", e);
                    break;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_YieldFrame = Time.frameCount;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null)
                {
                    co.m_WaitUntil = Time.time + ws.m_Seconds;
                }
                return;
            }
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                    continue;
                }
                bool eof = co.m_Wait is WaitForEndOfFrame;
                if (eof != endOfFrame)
                {
                    continue;
                }
                if (!eof && co.m_YieldFrame >= Time.frameCount)
                {
                    continue;
                }
                if (co.m_Wait is WaitForSeconds && Time.time < co.m_WaitUntil)
                {
                    continue;
                }
                // Only WaitForSeconds, WaitForEndOfFrame, a Coroutine and a nested enumerator hold
                // a coroutine past the next frame here. Any other yielded object resumes it one
                // frame later, where Unity would make a coroutine that yields an AsyncOperation
                // wait until the operation finishes.
                Coroutine waitFor = co.m_Wait as Coroutine;
                if (waitFor != null && !waitFor.m_Done)
                {
                    continue;
                }
                Step(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeCall { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });
        }

        private static void CancelInvokes(MonoBehaviour owner)
        {
            s_Invokes.RemoveAll(i => i.Owner == owner);
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (Time.time < call.Due || !s_Invokes.Contains(call))
                {
                    continue;
                }
                call.Due += call.Rate;
                MethodInfo m = FindMethod(call.Owner.GetType(), call.Method);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Method + " couldn't be called.");
                    continue;
                }
                Call(call.Owner, call.Method);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                s_DelayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
            }
            else if (s_PendingDestroy.FindIndex(x => ReferenceEquals(x, obj)) < 0)
            {
                s_PendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Propagate(go, false);
                }
                DestroyTree(go);
                Transform p = go.transform.m_Parent;
                if (p != null)
                {
                    RemoveRef(p.m_Children, go.transform);
                    go.transform.m_Parent = null;
                }
                RemoveRef(s_Roots, go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                RemoveRef(c.m_GameObject.m_Components, c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                DestroyComponent(c);
            }
            go.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, "OnDisable");
                }
                StopCoroutines(mb, null, null, null);
                CancelInvokes(mb);
                if (mb.m_Awoken)
                {
                    Call(mb, "OnDestroy");
                }
                RemoveRef(s_Behaviours, mb);
            }
            c.m_Destroyed = true;
        }

        /// <summary>Ends every scene object not kept with DontDestroyOnLoad (a single-mode scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject r in SceneRoots())
            {
                if (!r.m_KeepOnLoad)
                {
                    DestroyNow(r);
                }
            }
        }

        /// <summary>Forgets the whole world at once, without calling scripts (a fresh start of the host).</summary>
        internal static void Reset()
        {
            foreach (GameObject r in s_Roots.ToArray())
            {
                MarkDestroyed(r);
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_DelayedDestroy.Clear();
        }

        /// <summary>Quits: the loaded scene's objects end first, then those kept with DontDestroyOnLoad.</summary>
        internal static void Shutdown()
        {
            // Unlike Unity, no OnApplicationQuit is sent before the objects end on quit; each
            // script only gets OnDisable and OnDestroy.
            UnloadScene();
            foreach (GameObject r in SceneRoots())
            {
                DestroyNow(r);
            }
            Reset();
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform c in go.transform.m_Children)
            {
                MarkDestroyed(c.gameObject);
            }
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null)
            {
                srcGo = srcComp.gameObject;
            }
            if (srcGo == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            root.name = srcGo.name + "(Clone)";
            SetAsset(root, false);
            Transform rt = root.transform;
            if (parent != null)
            {
                AttachChild(root, parent);
            }
            if (worldStays && parent != null)
            {
                // Only position and rotation are set in world space here, where Unity's
                // Instantiate with a parent and world-space placement also keeps the original's
                // world scale.
                rt.position = srcGo.transform.position;
                rt.rotation = srcGo.transform.rotation;
            }
            if (root.activeInHierarchy)
            {
                Propagate(root, true);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            RectTransform srcT = (RectTransform)src.transform;
            RectTransform t = (RectTransform)go.transform;
            t.CopyLocalFrom(srcT);
            t.CopyRectFrom(srcT);
            map[srcT] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = AddComponent(go, c.GetType(), false);
                Behaviour b = copy as Behaviour;
                if (b != null)
                {
                    b.m_Enabled = ((Behaviour)c).m_Enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in srcT.m_Children)
            {
                AttachChild(CloneTree(child.gameObject, map), t);
            }
            return go;
        }

        /// <summary>Puts a new root object (no life cycle run yet) last below parent.</summary>
        private static void AttachChild(GameObject go, Transform parent)
        {
            RemoveRef(s_Roots, go);
            go.transform.m_Parent = parent;
            parent.m_Children.Add(go.transform);
        }

        private static void SetAsset(GameObject go, bool asset)
        {
            go.m_IsAsset = asset;
            foreach (Transform c in go.transform.m_Children)
            {
                SetAsset(c.gameObject, asset);
            }
        }

        private static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal)
                && t.Assembly == typeof(Object).Assembly;
        }

        /// <summary>The fields the engine would save for this type: public or [SerializeField], not static,
        /// readonly or [NonSerialized]. For the engine's own component types every field counts.</summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (s_SerializedFields.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(k_Instance | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, an auto-property's backing field is skipped even when it is
                    // marked [field: SerializeField], because the compiler marks that field as
                    // generated.
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute), false))
                    {
                        continue;
                    }
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            s_SerializedFields[type] = result;
            return result;
        }

        private static bool IsSerializableClass(Type t)
        {
            return (t.IsClass || (t.IsValueType && !t.IsPrimitive && !t.IsEnum)) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value;
                if (TryCopyValue(f.GetValue(from), f.FieldType, map, 0, out value))
                {
                    f.SetValue(to, value);
                }
            }
        }

        private static bool TryCopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null)
            {
                // A null array, list or [Serializable] object held directly in a field is not
                // copied, so the clone keeps whatever its constructor set there. Unity's
                // serializer would give an empty array or list, or a new instance.
                return !IsSerializableClass(declared) && !declared.IsArray && !IsList(declared) || depth > 0;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return true;
            }
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            // Arrays, lists and [Serializable] objects eight or more levels below the field are
            // left out of the copy, where Unity's serializer allows ten levels. Primitives,
            // strings and object references are checked earlier and are still copied at any depth.
            if (depth > 7)
            {
                return false;
            }
            if (type.IsArray)
            {
                Array src = (Array)value;
                Type elem = type.GetElementType();
                Array dst = Array.CreateInstance(elem, src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object item;
                    if (TryCopyValue(src.GetValue(i), elem, map, depth + 1, out item))
                    {
                        dst.SetValue(item, i);
                    }
                }
                result = dst;
                return true;
            }
            if (IsList(type))
            {
                Type elem = type.GetGenericArguments()[0];
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)value)
                {
                    object item;
                    dst.Add(TryCopyValue(x, elem, map, depth + 1, out item) ? item : null);
                }
                result = dst;
                return true;
            }
            if (type.IsValueType && IsEngineType(type))
            {
                return true;
            }
            if (IsSerializableClass(type))
            {
                object copy = type.IsValueType ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                foreach (FieldInfo f in SerializedFields(type))
                {
                    object item;
                    if (TryCopyValue(f.GetValue(value), f.FieldType, map, depth + 1, out item))
                    {
                        f.SetValue(copy, item);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // ---- placeholders for what a scene or prefab would have set ----

        /// <summary>Gives a new script's empty serialized fields what the engine's loading would have given
        /// them: "" for strings, empty arrays and lists, new [Serializable] objects, and a blank placeholder
        /// for a reference to an engine object (a child object named after the field for game objects,
        /// transforms and engine components, see ScriptPlaceholder for scripts). An object of the field's name
        /// already below the owner (a prefab's, written before its owner) is the one referred to; for an array,
        /// its children are the elements (see NamedArray). [HideInInspector] fields
        /// (run-time state, not set by a scene) stay as they are.</summary>
        private static void FillSerializedFields(object target, int depth)
        {
            Component owner = target as Component;
            List<object> taken = new List<object>();
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(HideInInspector), false)
                    || f.GetValue(target) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string))
                {
                    value = "";
                }
                else if (t.IsArray)
                {
                    value = (owner != null ? NamedArray(owner, t.GetElementType(), f.Name) : null) ?? Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (IsList(t))
                {
                    value = Activator.CreateInstance(t);
                }
                else if (owner != null && typeof(Object).IsAssignableFrom(t))
                {
                    value = Placeholder(owner.gameObject, t, f.Name, taken);
                    taken.Add(value);
                }
                else if (depth < 3 && t.IsClass && IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(t);
                    FillSerializedFields(value, depth + 1);
                }
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static int s_ScriptPlaceholderDepth;

        private static Object Placeholder(GameObject owner, Type type, string fieldName, List<object> taken)
        {
            if (type.IsAbstract)
            {
                return null;
            }
            if (!IsEngineType(type))
            {
                return ScriptPlaceholder(owner, type, fieldName, taken);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // An object named after the field below its owner (written before the owner in a prefab file)
                // is the one it refers to.
                Transform named = FindNamed(owner.transform, fieldName);
                if (named != null)
                {
                    if (type == typeof(GameObject))
                    {
                        return named.gameObject;
                    }
                    return named.gameObject.GetComponent(type) ?? AddComponent(named.gameObject, type, false);
                }
                // Unlike anything in Unity, each placeholder is a real child object of the owner.
                // It appears among the owner's children and is destroyed with the owner.
                GameObject go = new GameObject(fieldName, owner.m_IsAsset);
                AttachChild(go, owner.transform);
                if (type == typeof(GameObject))
                {
                    return go;
                }
                return AddComponent(go, type, false);
            }
            return CreateBlank(type, fieldName);
        }

        /// <summary>A script that the scene would have referenced: the one on an object named after the field
        /// below the owner, else the one already in the owner's scene object tree (not one that another field
        /// of the same script already refers to), else a child object named after the field holding a new one (its own fields filled
        /// the same way, two levels deep at most).</summary>
        private static Object ScriptPlaceholder(GameObject owner, Type type, string fieldName, List<object> taken)
        {
            if (!typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            Transform named = FindNamed(owner.transform, fieldName);
            Component existing = named != null ? named.gameObject.GetComponent(type) : null;
            if (existing != null)
            {
                return existing;
            }
            existing = FindInTree(owner.transform.root, type, taken);
            if (existing != null || s_ScriptPlaceholderDepth >= 2)
            {
                return existing;
            }
            GameObject go = new GameObject(fieldName, owner.m_IsAsset);
            AttachChild(go, owner.transform);
            s_ScriptPlaceholderDepth++;
            try
            {
                return AddComponent(go, type, true);
            }
            finally
            {
                s_ScriptPlaceholderDepth--;
            }
        }

        private static Component FindInTree(Transform t, Type type, List<object> taken)
        {
            foreach (Component c in t.gameObject.m_Components)
            {
                if (type.IsInstanceOfType(c) && !taken.Contains(c))
                {
                    return c;
                }
            }
            foreach (Transform child in t.m_Children)
            {
                Component found = FindInTree(child, type, taken);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>An array of game objects or components whose elements are the children of the object named
        /// after the field below the owner (written before the owner in a prefab file), in their order; a
        /// component element is the child's own, else the first one below the child (an element in its own holder).</summary>
        private static Array NamedArray(Component owner, Type elementType, string fieldName)
        {
            Transform named = FindNamed(owner.transform, fieldName);
            if (named == null || !(elementType == typeof(GameObject) || typeof(Component).IsAssignableFrom(elementType)))
            {
                return null;
            }
            Array items = Array.CreateInstance(elementType, named.m_Children.Count);
            for (int i = 0; i < items.Length; i++)
            {
                GameObject child = named.m_Children[i].gameObject;
                items.SetValue(elementType == typeof(GameObject) ? child
                    : (object)(child.GetComponent(elementType) ?? FindInTree(child.transform, elementType, new List<object>()) ?? AddComponent(child, elementType, false)), i);
            }
            return items;
        }

        private static Transform FindNamed(Transform t, string name)
        {
            foreach (Transform child in t.m_Children)
            {
                Transform found = child.name == name ? child : FindNamed(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>A blank instance of an engine asset type (texture, sprite, material, clip ...).</summary>
        internal static Object CreateBlank(Type type, string name)
        {
            Object o;
            try
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                o = (Object)RuntimeHelpers.GetUninitializedObject(type);
                o.InitBlank();
            }
            o.name = name;
            return o;
        }
    }
}
