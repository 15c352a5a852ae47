// Stand-in for UnityEngine: the engine's inner workings (objects, lifecycle, Instantiate, Destroy, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal enum FramePhase
    {
        Outside,
        Start,
        FixedUpdate,
        FixedCoroutines,
        Triggers,
        Update,
        Coroutines,
        LateUpdate,
        Animators,
        EndOfFrame,
        Destroy,
    }

    internal static class Engine
    {
        // Everything in creation order.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool buildingScene;
        internal static FramePhase phase;

        internal class InvokeTimer
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public int frame;
            public bool done;
        }

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.isDestroyed;
        }

        // ---- Objects and components ----

        internal static void RegisterObject(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            if (c is Transform t)
            {
                go.transformComponent = t;
            }
            else if (c is MonoBehaviour mb)
            {
                mb.info = ScriptInfo.Get(mb.GetType());
                behaviours.Add(mb);
            }
            else if (c is Collider col)
            {
                colliders.Add(col);
            }
            else if (c is Animator anim)
            {
                animators.Add(anim);
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return ReplaceTransform(go, type);

            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(req.m_Type0) == null)
                    AddComponent(go, req.m_Type0);
            }

            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                SerializerDefaults(mb);
                if (!buildingScene && go.activeInHierarchy)
                    Awaken(mb);
            }
            return c;
        }

        // A RectTransform takes the place of the plain Transform, keeping parent, children and values.
        static Transform ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transformComponent;
            if (type.IsInstanceOfType(old))
                return old;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.localPositionField = old.localPositionField;
            t.localRotationField = old.localRotationField;
            t.localScaleField = old.localScaleField;
            t.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = t;
            t.children = old.children;
            foreach (Transform child in t.children)
                child.parentTransform = t;
            t.owner = go;
            go.components[go.components.IndexOf(old)] = t;
            go.transformComponent = t;
            old.isDestroyed = true;
            return t;
        }

        // The game's own classes follow Unity's serializer; the stand-ins keep all their fields.
        static bool IsStandIn(Type type)
        {
            return type.Assembly == typeof(Engine).Assembly;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            // Nested collections such as an array of arrays or a list of lists count as serialized
            // here, while Unity's serializer skips them, so SerializerDefaults and Instantiate in
            // this stub fill and copy such fields where Unity leaves them alone.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
                return false;
            // Any struct passes here, while Unity serializes a game struct only when it carries
            // [Serializable], so Instantiate in this stub copies fields of unmarked structs that
            // Unity's copy would not carry over.
            return t.IsValueType || IsSerializableClass(t);
        }

        // [Serializable] classes of the game, and Unity's own value classes (AnimationCurve, UnityEvent).
        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && (t.IsDefined(typeof(SerializableAttribute), false) || IsStandIn(t)) && t.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // As Unity's serializer leaves a new script: empty arrays and lists, constructed
        // [Serializable] classes and "" where the field is null.
        static void SerializerDefaults(object target)
        {
            for (Type t = target.GetType(); t != null && !IsStandIn(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(target) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        f.SetValue(target, "");
                    else if (ft.IsArray)
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(target, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object value = Activator.CreateInstance(ft, true);
                        SerializerDefaults(value);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        // ---- Active flags and lifecycle ----

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value)
                return;
            bool wasActive = go.activeInHierarchy;
            go.active = value;
            if (wasActive != go.activeInHierarchy)
                ActiveChanged(go, !wasActive);
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            if (t.parentTransform != null)
                t.parentTransform.children.Remove(t);
            t.parentTransform = parent;
            if (parent != null)
                parent.children.Add(t);
        }

        // The scripts of the objects whose activeInHierarchy follows go's: go and its children with activeSelf.
        static List<MonoBehaviour> ScriptsUnder(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectScripts(go, list);
            return list;
        }

        static void CollectScripts(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && !mb.isDestroyed)
                    list.Add(mb);
            }
            foreach (Transform child in go.transformComponent.children)
            {
                if (!child.isDestroyed && child.gameObject.active)
                    CollectScripts(child.gameObject, list);
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (MonoBehaviour mb in ScriptsUnder(go))
            {
                if (nowActive)
                {
                    if (buildingScene || !Alive(mb) || !mb.gameObject.activeInHierarchy)
                        continue;
                    if (!mb.awake)
                        Awaken(mb);
                    else if (mb.enabledField)
                        Call(mb, mb.info.OnEnable);
                }
                else
                {
                    // As Unity: deactivating an object stops its scripts' coroutines.
                    StopCoroutines(mb);
                    if (Alive(mb) && mb.awake && mb.enabledField)
                        Call(mb, mb.info.OnDisable);
                }
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awake)
            {
                mb.awake = true;
                Call(mb, mb.info.Awake);
            }
            if (Alive(mb) && mb.enabledField && mb.gameObject.activeInHierarchy)
                Call(mb, mb.info.OnEnable);
        }

        // Every script not yet awake on an active object, in creation order.
        internal static void AwakenAll()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (Alive(mb) && !mb.awake && mb.gameObject.activeInHierarchy)
                    Awaken(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !Alive(mb) || !mb.awake || !mb.gameObject.activeInHierarchy)
                return;
            Call(mb, mb.enabledField ? mb.info.OnEnable : mb.info.OnDisable);
        }

        internal static object Call(MonoBehaviour mb, MethodInfo method, params object[] args)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(mb, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return null;
        }

        // As Unity: a script's exception is logged and the frame goes on.
        internal static void Report(Exception e)
        {
            Host.Write("exception: " + e);
        }

        internal static void SendMessage(GameObject go, string methodName, object value)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!Alive(mb))
                    continue;
                MethodInfo zero = null;
                MethodInfo one = null;
                foreach (MethodInfo m in ScriptInfo.Methods(mb.GetType(), methodName))
                {
                    int count = m.GetParameters().Length;
                    if (count == 0 && zero == null)
                        zero = m;
                    else if (count == 1 && one == null)
                        one = m;
                }
                if (one != null && (value != null || zero == null))
                    Call(mb, one, value);
                else if (zero != null)
                    Call(mb, zero);
            }
        }

        internal static T FindObjectOfType<T>()
        {
            foreach (GameObject go in objects)
            {
                if (!Alive(go) || !go.activeInHierarchy)
                    continue;
                T found = go.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool hasParent)
        {
            GameObject source = original as GameObject;
            if (source == null)
                source = ((Component)original).gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sourceComponents = new List<Component>();
            GameObject root = CloneTree(source, map, sourceComponents);
            root.name = source.name + "(Clone)";

            Transform rt = root.transformComponent;
            if (hasParent)
            {
                Reparent(rt, parent);
            }
            else
            {
                rt.localPositionField = source.transformComponent.position;
                rt.localRotationField = source.transformComponent.rotation;
            }

            foreach (Component c in sourceComponents)
                CopyComponent(c, (Component)map[c], map);

            if (!buildingScene && root.activeInHierarchy)
                ActiveChanged(root, true);

            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> sourceComponents)
        {
            GameObject clone = new GameObject(source.name);
            clone.active = source.active;
            Transform st = source.transformComponent;
            Transform ct = st.GetType() == typeof(Transform) ? clone.transformComponent : ReplaceTransform(clone, st.GetType());
            ct.localPositionField = st.localPositionField;
            ct.localRotationField = st.localRotationField;
            ct.localScaleField = st.localScaleField;
            map[source] = clone;
            map[st] = ct;

            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(clone, copy);
                map[c] = copy;
                sourceComponents.Add(c);
            }

            foreach (Transform child in st.children)
            {
                if (child.isDestroyed)
                    continue;
                GameObject childClone = CloneTree(child.gameObject, map, sourceComponents);
                Reparent(childClone.transformComponent, ct);
            }
            return clone;
        }

        static void CopyComponent(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b)
                ((Behaviour)copy).enabledField = b.enabledField;
            if (source is Animator anim)
            {
                ((Animator)copy).CopyStates(anim);
                return;
            }
            CopyFields(source, copy, map);
        }

        static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!standIn && !IsSerialized(f))
                        continue;
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
            }
        }

        // Objects of the cloned tree are pointed at their clones, other objects (assets) are shared;
        // arrays, lists and [Serializable] classes are copied.
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
                return value;
            if (value is Array array)
            {
                if (array.Rank != 1)
                    return array.Clone();
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            if (IsSerializableClass(t))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        // ---- Destroy ----

        internal static void DestroyLater(Object obj)
        {
            if (Alive(obj) && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Alive(obj))
                return;
            // Destroy on a Transform destroys its whole GameObject in this stub, whereas Unity
            // refuses to destroy a Transform, logs an error and leaves the object as it was.
            if (obj is GameObject go)
                DestroyObject(go);
            else if (obj is Transform)
                DestroyObject(((Transform)obj).gameObject);
            else if (obj is Component c)
                DestroyComponent(c);
            else
                obj.isDestroyed = true;
        }

        // OnDisable, then OnDestroy, for the scripts of the object and all its children.
        static void DestroyObject(GameObject go)
        {
            if (go.destroying)
                return;
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
                g.destroying = true;

            foreach (GameObject g in tree)
            {
                if (!g.activeInHierarchy)
                    continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && Alive(mb) && mb.awake && mb.enabledField)
                        Call(mb, mb.info.OnDisable);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && Alive(mb) && mb.awake)
                        Call(mb, mb.info.OnDestroy);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                {
                    c.isDestroyed = true;
                    if (c is MonoBehaviour mb)
                        StopCoroutines(mb);
                }
                g.isDestroyed = true;
            }
            Transform t = go.transformComponent;
            if (t.parentTransform != null)
                t.parentTransform.children.Remove(t);
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transformComponent.children)
                CollectTree(child.gameObject, list);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awake)
            {
                if (mb.enabledField && mb.gameObject.activeInHierarchy)
                    Call(mb, mb.info.OnDisable);
                Call(mb, mb.info.OnDestroy);
            }
            if (mb != null)
                StopCoroutines(mb);
            c.isDestroyed = true;
            c.owner.components.Remove(c);
        }

        // The end of the frame: everything that Destroy was given, then the lists are tidied.
        internal static void RunDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                    DestroyNow(o);
            }
            objects.RemoveAll(o => o.isDestroyed);
            behaviours.RemoveAll(o => o.isDestroyed);
            colliders.RemoveAll(o => o.isDestroyed);
            animators.RemoveAll(o => o.isDestroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.done);
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                // As Unity: a coroutine can't start on an inactive object.
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine to its next yield.
        static void Advance(Coroutine co)
        {
            co.running = true;
            while (!co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Report(ex);
                    co.done = true;
                    break;
                }
                if (co.done)
                    break;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        co.running = false;
                        ResumeWaiters(co);
                        return;
                    }
                    continue;
                }
                object current = e.Current;
                if (current is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                co.waitFor = current;
                co.waitFrame = Time.frameCount;
                co.waitPhase = phase;
                if (current is WaitForSeconds wait)
                    co.resumeTime = Time.time + wait.seconds;
                break;
            }
            co.running = false;
        }

        // A coroutine waiting on one that has just ended goes on at once.
        static void ResumeWaiters(Coroutine ended)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine co = coroutines[i];
                if (!co.done && !co.running && ReferenceEquals(co.waitFor, ended))
                    Advance(co);
            }
        }

        static bool Ready(Coroutine co, FramePhase now)
        {
            int frame = Time.frameCount;
            object w = co.waitFor;
            if (w is WaitForEndOfFrame)
                return now == FramePhase.EndOfFrame && (co.waitFrame < frame || co.waitPhase < FramePhase.EndOfFrame);
            if (w is WaitForFixedUpdate)
                return now == FramePhase.FixedCoroutines && (co.waitFrame < frame || co.waitPhase < FramePhase.FixedCoroutines);
            if (now != FramePhase.Coroutines)
                return false;
            if (w is Coroutine other)
                return other.done;
            if (w is WaitForSeconds)
                return co.waitFrame < frame && Time.time >= co.resumeTime - 0.0001f;
            return co.waitFrame < frame;
        }

        internal static void RunCoroutines(FramePhase now)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine co = coroutines[i];
                if (co.done || co.running)
                    continue;
                if (!Alive(co.owner))
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co, now))
                    Advance(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && !co.done && routine != null && co.routine == routine)
                    co.done = true;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner))
                    co.done = true;
            }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            InvokeTimer timer = new InvokeTimer();
            timer.owner = owner;
            timer.method = method;
            timer.time = Time.time + delay;
            timer.frame = Time.frameCount;
            invokes.Add(timer);
        }

        internal static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                InvokeTimer timer = invokes[i];
                if (timer.done)
                    continue;
                if (!Alive(timer.owner))
                {
                    timer.done = true;
                    continue;
                }
                if (timer.frame < Time.frameCount && Time.time >= timer.time - 0.0001f)
                {
                    timer.done = true;
                    // When the script has no parameterless method of that name, the timer ends
                    // here without a call or any message, whereas Unity logs an error that the
                    // method couldn't be called.
                    foreach (MethodInfo m in ScriptInfo.Methods(timer.owner.GetType(), timer.method))
                    {
                        if (m.GetParameters().Length == 0)
                        {
                            Call(timer.owner, m);
                            break;
                        }
                    }
                }
            }
        }

        // ---- Frames ----

        // Calls one lifecycle method on every script that has started and is active and enabled.
        internal static void CallAll(Func<ScriptInfo, MethodInfo> pick)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                MethodInfo m = pick(mb.info);
                if (m != null && mb.started && Alive(mb) && mb.enabledField && mb.gameObject.activeInHierarchy)
                    Call(mb, m);
            }
        }

        internal static void RunStarts()
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.awake && !mb.started && Alive(mb) && mb.enabledField && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    IEnumerator routine = Call(mb, mb.info.Start) as IEnumerator;
                    if (routine != null)
                        StartCoroutine(mb, routine);
                }
            }
        }

        internal static void RunAnimators()
        {
            int count = animators.Count;
            for (int i = 0; i < count; i++)
            {
                Animator a = animators[i];
                if (Alive(a) && a.enabledField && a.gameObject.activeInHierarchy)
                    a.Advance(Host.DeltaTime);
            }
        }

        // Host.Reset: every object is marked destroyed, no script is called.
        internal static void Clear()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                    c.isDestroyed = true;
                go.isDestroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            animators.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            Collider.ClearContacts();
            buildingScene = false;
            phase = FramePhase.Outside;
        }
    }
}
