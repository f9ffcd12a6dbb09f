// The Unity stand-in: the engine's inner workings (not a Unity type): the objects of the scene, script
// messages in Unity's order, Invoke, coroutines, Destroy at the end of the frame, Instantiate and
// the placeholder wiring of fields the editor would have set. The player loop (PlayerLoop) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        private const int MaxWireDepth = 3;
        private const int MaxCopyDepth = 7;
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private sealed class InvokeEntry
        {
            internal MonoBehaviour m_Owner;
            internal string m_Method;
            internal float m_Time;
            internal float m_Rate;
            internal bool m_Cancelled;
        }

        private sealed class DestroyEntry
        {
            internal Object m_Target;
            internal float m_Time;
        }

        internal static bool CreatingAsset;
        internal static GameObject Constructing;
        private static bool ms_Cloning;
        private static int ms_WireDepth;

        private static List<GameObject> ms_Objects = new List<GameObject>();
        private static List<MonoBehaviour> ms_Behaviours = new List<MonoBehaviour>();
        private static List<Behaviour> ms_PendingStart = new List<Behaviour>();
        private static List<Coroutine> ms_Coroutines = new List<Coroutine>();
        private static List<InvokeEntry> ms_Invokes = new List<InvokeEntry>();
        private static List<DestroyEntry> ms_Destroys = new List<DestroyEntry>();
        private static Dictionary<(Type, string), MethodInfo[]> ms_Methods = new Dictionary<(Type, string), MethodInfo[]>();
        private static Dictionary<string, Type> ms_TypesByName;

        // ---- objects of the scene

        internal static void Register(GameObject go)
        {
            if (!go.m_IsAsset)
            {
                ms_Objects.Add(go);
            }
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>(ms_Objects.Count);
            foreach (GameObject go in ms_Objects)
            {
                if (!go.m_Destroyed && !go.m_IsAsset)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in SceneObjects())
                {
                    if (go.m_Name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }
            bool rooted = name.StartsWith("/");
            List<string> parts = new List<string>();
            foreach (string part in name.Split('/'))
            {
                if (part.Length > 0)
                {
                    parts.Add(part);
                }
            }
            if (parts.Count == 0)
            {
                return null;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (go.m_Name != parts[parts.Count - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_Transform.m_Parent;
                bool match = true;
                for (int i = parts.Count - 2; i >= 0; i--)
                {
                    if ((object)t == null || t.m_GameObject.m_Name != parts[i])
                    {
                        match = false;
                        break;
                    }
                    t = t.m_Parent;
                }
                if (match && (!rooted || (object)t == null))
                {
                    return go;
                }
            }
            return null;
        }

        private static int ms_AssemblyCount;

        // a script's type by its bare name, from every assembly loaded (the index is rebuilt when more are loaded)
        internal static Type FindType(string name, Type baseType)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (ms_TypesByName == null || assemblies.Length != ms_AssemblyCount)
            {
                ms_AssemblyCount = assemblies.Length;
                ms_TypesByName = new Dictionary<string, Type>();
                foreach (Assembly asm in assemblies)
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !ms_TypesByName.ContainsKey(t.Name))
                        {
                            ms_TypesByName[t.Name] = t;
                        }
                    }
                }
            }
            Type found;
            if (ms_TypesByName.TryGetValue(name, out found) && baseType.IsAssignableFrom(found))
            {
                return found;
            }
            return null;
        }

        // ---- components and the messages of their life

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || !CanAdd(type))
            {
                Debug.LogError("AddComponent: can't add " + (type == null ? "null" : type.Name));
                return null;
            }
            if (type == typeof(Transform))
            {
                return go.m_Transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (required != null && (object)go.GetComponent(required) == null && !required.IsAbstract)
                    {
                        AddComponent(go, required);
                    }
                }
            }
            Component c = CreateComponent(go, type);
            MonoBehaviour mb = c as MonoBehaviour;
            // No placeholder objects are made while cloning, so a copy keeps only what CopyFields
            // brings over; in Unity an unassigned field simply stays null and no object is added
            // for it.
            if ((object)mb != null && !ms_Cloning)
            {
                Wire(mb);
            }
            Behaviour b = c as Behaviour;
            if ((object)b != null)
            {
                SyncBehaviour(b);
            }
            return c;
        }

        // the bases Unity won't add by themselves
        private static bool CanAdd(Type type)
        {
            return !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)
                && type != typeof(Collider) && type != typeof(Renderer) && type != typeof(GUIElement);
        }

        private static Component CreateComponent(GameObject go, Type type)
        {
            GameObject outer = Constructing;
            Constructing = go;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Constructing = outer;
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                Constructing = outer;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        // Where the editor would have wired a field, a blank object stands in: each public or
        // [SerializeField] field of a GameObject or (not abstract) Component type that is null gets a
        // new child named after the field, carrying that component (to a depth of MaxWireDepth).
        private static void Wire(MonoBehaviour mb)
        {
            if (ms_WireDepth >= MaxWireDepth)
            {
                return;
            }
            ms_WireDepth++;
            bool asset = CreatingAsset;
            CreatingAsset = mb.m_GameObject.m_IsAsset;
            try
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(InstanceFields))
                    {
                        Type ft = f.FieldType;
                        if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))
                        {
                            continue;
                        }
                        if ((ft != typeof(GameObject) && !CanAdd(ft)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                        {
                            continue;
                        }
                        if (f.IsDefined(typeof(HideInInspector), true))
                        {
                            continue;
                        }
                        if (f.GetValue(mb) != null)
                        {
                            continue;
                        }
                        GameObject child = new GameObject(f.Name);
                        child.m_Transform.SetParent(mb.m_GameObject.m_Transform, false);
                        object value;
                        if (ft == typeof(GameObject))
                        {
                            value = child;
                        }
                        else if (ft == typeof(Transform))
                        {
                            value = child.m_Transform;
                        }
                        else
                        {
                            value = AddComponent(child, ft);
                        }
                        f.SetValue(mb, value);
                    }
                }
            }
            finally
            {
                CreatingAsset = asset;
                ms_WireDepth--;
            }
        }

        // Brings a behaviour's state in line with its object: Awake the first time the object is
        // active, then OnEnable or OnDisable as it comes to run or stops.
        internal static void SyncBehaviour(Behaviour b)
        {
            if (b.m_Destroyed || (object)b.m_GameObject == null)
            {
                return;
            }
            GameObject go = b.m_GameObject;
            MonoBehaviour mb = b as MonoBehaviour;
            if (!b.m_Awoken && go.activeInHierarchy)
            {
                b.m_Awoken = true;
                if ((object)mb != null)
                {
                    ms_Behaviours.Add(mb);
                    CallMessage(mb, "Awake");
                }
            }
            if (b.m_Destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            bool want = active && b.m_Enabled;
            if (want && !b.m_Running)
            {
                b.m_Running = true;
                if (!b.m_Started && !ms_PendingStart.Contains(b))
                {
                    ms_PendingStart.Add(b);
                }
                if ((object)mb != null)
                {
                    CallMessage(mb, "OnEnable");
                }
            }
            else if (!want && b.m_Running)
            {
                b.m_Running = false;
                if ((object)mb != null)
                {
                    CallMessage(mb, "OnDisable");
                }
            }
            if (!active && (object)mb != null)
            {
                StopCoroutines(mb, null, null, null);
            }
        }

        internal static void SyncActivity(GameObject go)
        {
            if (go.m_Destroyed || go.m_IsAsset)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                {
                    SyncBehaviour(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                SyncActivity(child.m_GameObject);
            }
        }

        internal static void OnParentChanged(GameObject go)
        {
            if (!ms_Cloning)
            {
                SyncActivity(go);
            }
        }

        // ---- calling script methods by name

        private static MethodInfo[] Methods(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (ms_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        list.Add(m);
                    }
                }
                if (list.Count > 0)
                {
                    break;
                }
            }
            found = list.ToArray();
            ms_Methods[key] = found;
            return found;
        }

        internal static bool HasMethod(Type type, string name)
        {
            return Methods(type, name).Length > 0;
        }

        private static MethodInfo Pick(MethodInfo[] methods, object arg, bool hasArg)
        {
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    none = none ?? m;
                }
                else if (arg == null ? !ps[0].ParameterType.IsValueType || !hasArg : ps[0].ParameterType.IsInstanceOfType(arg))
                {
                    one = one ?? m;
                }
            }
            if (hasArg)
            {
                return one ?? none;
            }
            return none ?? one;
        }

        internal static bool CallMessage(MonoBehaviour target, string name)
        {
            object result;
            return Call(target, name, null, false, out result);
        }

        internal static bool Call(MonoBehaviour target, string name, object arg, bool hasArg, out object result)
        {
            result = null;
            MethodInfo m = Pick(Methods(target.GetType(), name), arg, hasArg);
            if (m == null)
            {
                return false;
            }
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                object a = arg;
                if (a == null && ps[0].ParameterType.IsValueType)
                {
                    a = Activator.CreateInstance(ps[0].ParameterType);
                }
                args = new object[] { a };
            }
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                HandleException(e.InnerException ?? e);
                return true;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !target.m_Destroyed)
            {
                StartCoroutine(target, routine, name);
            }
            return true;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            MethodInfo m = Pick(Methods(target.GetType(), name), arg, hasArg);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 1 ? new object[] { arg } : null;
            try
            {
                return (IEnumerator)m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                HandleException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void HandleException(Exception e)
        {
            Debug.LogException(e);
            // When PlayerLoop.ThrowExceptions is set, the exception is rethrown out of the call
            // that ran the script; Unity only logs it and goes on with the other scripts.
            if (PlayerLoop.ThrowExceptions)
            {
                ExceptionDispatchInfo.Capture(e).Throw();
            }
        }

        internal static bool SendMessage(GameObject go, string methodName, object value, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null || mb.m_Destroyed)
                    {
                        continue;
                    }
                    object result;
                    received |= Call(mb, methodName, value, hasArg, out result);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
            return received;
        }

        // ---- Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.m_Owner = owner;
            e.m_Method = method;
            e.m_Time = Time.time + time;
            e.m_Rate = rate;
            ms_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in ms_Invokes)
            {
                if (ReferenceEquals(e.m_Owner, owner) && (method == null || e.m_Method == method))
                {
                    e.m_Cancelled = true;
                }
            }
            ms_Invokes.RemoveAll(e => e.m_Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in ms_Invokes)
            {
                if (ReferenceEquals(e.m_Owner, owner) && (method == null || e.m_Method == method) && !e.m_Cancelled)
                {
                    return true;
                }
            }
            return false;
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in ms_Invokes.ToArray())
            {
                if (e.m_Cancelled || e.m_Owner.m_Destroyed)
                {
                    e.m_Cancelled = true;
                    continue;
                }
                if (e.m_Time > Time.time)
                {
                    continue;
                }
                if (e.m_Rate > 0f)
                {
                    e.m_Time += e.m_Rate;
                }
                else
                {
                    e.m_Cancelled = true;
                }
                object result;
                // With no argument, Pick falls back to a one-parameter overload, which Call then
                // runs with null or the type's default, such as 0 for an int; Unity's Invoke calls
                // only a method without parameters.
                if (!Call(e.m_Owner, e.m_Method, null, false, out result))
                {
                    Debug.LogError("Trying to Invoke method: " + e.m_Owner.GetType().Name + "." + e.m_Method + " couldn't be called.");
                }
            }
            ms_Invokes.RemoveAll(e => e.m_Cancelled);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null || owner.m_Destroyed)
            {
                return null;
            }
            if ((object)owner.m_GameObject != null && !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_MethodName = methodName;
            co.m_Routine = routine;
            co.m_Stack.Push(routine);
            ms_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine, Coroutine which)
        {
            foreach (Coroutine co in ms_Coroutines)
            {
                if (!ReferenceEquals(co.m_Owner, owner) || co.m_Done)
                {
                    continue;
                }
                if (methodName != null && co.m_MethodName != methodName)
                {
                    continue;
                }
                if (routine != null && !ReferenceEquals(co.m_Routine, routine))
                {
                    continue;
                }
                if (which != null && !ReferenceEquals(co, which))
                {
                    continue;
                }
                co.m_Done = true;
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    co.m_Done = true;
                    HandleException(e);
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                    }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = y;
                co.m_EndOfFrame = y is WaitForEndOfFrame;
                co.m_ResumeFrame = Time.frameCount + (co.m_EndOfFrame ? 0 : 1);
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null)
                {
                    co.m_ResumeTime = Time.time + ws.m_Seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_EndOfFrame != endOfFrame)
            {
                return false;
            }
            if (Time.frameCount < co.m_ResumeFrame)
            {
                return false;
            }
            object w = co.m_Waiting;
            if (w is WaitForSeconds)
            {
                return Time.time >= co.m_ResumeTime;
            }
            Coroutine other = w as Coroutine;
            if (other != null)
            {
                return other.m_Done;
            }
            AsyncOperation op = w as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            WWW www = w as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            // Any other yielded value, WaitForFixedUpdate included, only waits for the next frame
            // here; Unity resumes WaitForFixedUpdate after FixedUpdate and the physics step.
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in ms_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                    continue;
                }
                if (!Ready(co, endOfFrame))
                {
                    continue;
                }
                co.m_Waiting = null;
                co.m_EndOfFrame = false;
                Advance(co);
            }
            ms_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!(obj is GameObject) && !(obj is Component))
            {
                // Other objects, such as a Material, are marked destroyed at once when t is 0 or
                // less; Unity delays every Destroy until after the current Update loop.
                if (t <= 0f)
                {
                    obj.m_Destroyed = true;
                    return;
                }
            }
            DestroyEntry e = new DestroyEntry();
            e.m_Target = obj;
            e.m_Time = Time.time + t;
            ms_Destroys.Add(e);
        }

        private static void RunDestroys()
        {
            foreach (DestroyEntry e in ms_Destroys.ToArray())
            {
                if (e.m_Time <= Time.time)
                {
                    ms_Destroys.Remove(e);
                    DestroyNow(e.m_Target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the game object instead.");
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, list);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if ((object)b != null && b.m_Running && !b.m_Destroyed)
                    {
                        b.m_Running = false;
                        MonoBehaviour mb = b as MonoBehaviour;
                        if ((object)mb != null)
                        {
                            CallMessage(mb, "OnDisable");
                        }
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        CallMessage(mb, "OnDestroy");
                    }
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if ((object)parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
            }
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)b != null && b.m_Running)
            {
                b.m_Running = false;
                if ((object)mb != null)
                {
                    CallMessage(mb, "OnDisable");
                }
            }
            if ((object)mb != null && mb.m_Awoken)
            {
                CallMessage(mb, "OnDestroy");
            }
            if ((object)c.m_GameObject != null)
            {
                c.m_GameObject.m_Components.Remove(c);
            }
            c.m_Destroyed = true;
        }

        // ---- Instantiate

        internal static Object Instantiate(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            Component part = original as Component;
            if ((object)part != null)
            {
                source = part.m_GameObject;
            }
            if ((object)source == null)
            {
                Material material = original as Material;
                if ((object)material != null)
                {
                    Material m = new Material(material);
                    m.name = material.name + "(Clone)";
                    return m;
                }
                Object copy = original.CloneShallow();
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            bool asset = CreatingAsset;
            bool cloning = ms_Cloning;
            CreatingAsset = false;
            ms_Cloning = true;
            try
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component from = pair.Key as Component;
                    if ((object)from != null && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
            }
            finally
            {
                CreatingAsset = asset;
                ms_Cloning = cloning;
            }
            clone.m_Name = source.m_Name + "(Clone)";
            Transform ct = clone.m_Transform;
            if (setPose)
            {
                ct.m_LocalPosition = position;
                ct.m_LocalRotation = rotation;
            }
            else if (!source.m_IsAsset && (object)parent == null)
            {
                ct.m_LocalPosition = source.m_Transform.position;
                ct.m_LocalRotation = source.m_Transform.rotation;
            }
            if ((object)parent != null)
            {
                ms_Cloning = true;
                try
                {
                    ct.SetParent(parent, setPose);
                }
                finally
                {
                    ms_Cloning = cloning;
                }
            }
            SyncActivity(clone);
            Object result;
            map.TryGetValue(original, out result);
            return result;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.m_Name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            go.isStatic = source.isStatic;
            go.hideFlags = source.hideFlags;
            map[source] = go;
            map[source.m_Transform] = go.m_Transform;
            go.m_Transform.m_LocalPosition = source.m_Transform.m_LocalPosition;
            go.m_Transform.m_LocalRotation = source.m_Transform.m_LocalRotation;
            go.m_Transform.m_LocalScale = source.m_Transform.m_LocalScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                map[c] = CreateComponent(go, c.GetType());
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject cc = CloneTree(child.m_GameObject, map);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        // Copies the fields Unity serializes (public or [SerializeField]; not static, readonly or
        // [NonSerialized]) as Unity does: references into the cloned hierarchy point at the clones,
        // arrays, lists and [Serializable] classes are copied.
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializableType(f.FieldType, 0);
        }

        private static bool IsSerializableType(Type t, int depth)
        {
            if (depth > 2)
            {
                return false;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // An array or List nested in another, such as int[][] or List<int[]>, passes this
                // test and is copied on Instantiate; Unity doesn't serialize nested collections,
                // so it leaves such a field as the new component has it.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            }
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")))
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object uo = value as Object;
            if ((object)uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            // Past MaxCopyDepth levels a class instance or array is copied as null here, while
            // Unity's serializer nests classes ten levels deep.
            if (depth >= MaxCopyDepth)
            {
                return t.IsValueType ? value : null;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine")
            {
                return value;
            }
            object result;
            try
            {
                result = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                result = RuntimeHelpers.GetUninitializedObject(t);
            }
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(InstanceFields))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(result, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
            }
            return result;
        }

        // ---- levels

        internal static void UnloadScene()
        {
            foreach (GameObject go in SceneObjects())
            {
                if ((object)go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                {
                    ScheduleDestroy(go, 0f);
                }
            }
        }

        // ---- the frame

        private static void RunStarts()
        {
            for (int pass = 0; pass < 16 && ms_PendingStart.Count > 0; pass++)
            {
                Behaviour[] pending = ms_PendingStart.ToArray();
                bool any = false;
                foreach (Behaviour b in pending)
                {
                    if (b.m_Destroyed)
                    {
                        ms_PendingStart.Remove(b);
                        continue;
                    }
                    if (!b.m_Running || b.m_Started)
                    {
                        continue;
                    }
                    b.m_Started = true;
                    ms_PendingStart.Remove(b);
                    any = true;
                    MonoBehaviour mb = b as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        CallMessage(mb, "Start");
                    }
                    else if (b is Animation a && a.playAutomatically)
                    {
                        // Unity plays an animation's default clip by itself when it starts.
                        a.Play();
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        private static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in ms_Behaviours.ToArray())
            {
                if (!mb.m_Running || !mb.m_Started || mb.m_Destroyed)
                {
                    continue;
                }
                if (HasMethod(mb.GetType(), name))
                {
                    CallMessage(mb, name);
                }
            }
        }

        internal static void Frame()
        {
            RunStarts();
            // FixedUpdate runs exactly once per Frame here; Unity runs it zero or more times a
            // frame to keep a fixed time step, and no physics, collision, rendering or OnGUI step
            // runs in this loop.
            RunMessage("FixedUpdate");
            RunMessage("Update");
            RunInvokes();
            RunCoroutines(false);
            Animation.Advance(Time.deltaTime);
            RunMessage("LateUpdate");
            // End-of-frame coroutines resume before the pending Destroy calls run, so they still
            // see objects destroyed during this frame; in Unity the destruction comes first,
            // before rendering, and WaitForEndOfFrame resumes after it.
            RunCoroutines(true);
            RunDestroys();
            ms_Objects.RemoveAll(go => go.m_Destroyed);
            ms_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        // a message to every script of the active objects (OnApplicationQuit, OnApplicationPause)
        internal static void SendToAll(string name, object arg, bool hasArg)
        {
            foreach (MonoBehaviour mb in ms_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                object result;
                Call(mb, name, arg, hasArg, out result);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in SceneObjects())
            {
                if ((object)go.m_Transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            ms_Objects.Clear();
            ms_Behaviours.Clear();
            ms_PendingStart.Clear();
            ms_Coroutines.Clear();
            ms_Invokes.Clear();
            ms_Destroys.Clear();
        }
    }
}
