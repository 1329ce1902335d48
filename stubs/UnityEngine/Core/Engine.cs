// Stand-in for the Unity engine's runtime: the live objects, the component lifecycle (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy), coroutines, Invoke, deferred Destroy, scene loading from the
// host's scene table, blank placeholders for scene and prefab content, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> RootOrder = new List<GameObject>();
        private static readonly List<GameObject> all = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<string> sceneOrder = new List<string>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int batchDepth;
        private static readonly List<Component> batch = new List<Component>();
        private static string pendingScene;
        private static readonly List<AsyncOperation> pendingSceneOps = new List<AsyncOperation>();
        internal static Scene activeScene;
        internal static readonly List<Exception> Exceptions = new List<Exception>();
        private static readonly Assembly stubs = typeof(Engine).Assembly;
        /// <summary>
        /// Blanks that need blanks of their own are made only so deep: a blank created at depth 5
        /// or more has none of its fields filled. Unity itself creates nothing for an unassigned
        /// reference and leaves it null.
        /// </summary>
        private const int PlaceholderDepth = 4;
        /// <summary>
        /// Each null serialized array or list of engine objects is given this many blank elements,
        /// whereas Unity creates no objects for it.
        /// </summary>
        private const int BlankListSize = 64;

        private class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        internal static void Register(GameObject go) { all.Add(go); RootOrder.Add(go); }

        internal static IEnumerable<GameObject> Objects() { return all.Where(g => !g.destroyed).ToList(); }
        internal static IEnumerable<GameObject> Roots() { return RootOrder.Where(g => !g.destroyed).ToList(); }

        internal static IEnumerable<GameObject> Descendants(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject d in Descendants(c.gameObject, includeInactive)) yield return d;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            return Objects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>());
        }

        internal static void LogError(string message) { Console.Error.WriteLine("[error] " + message); }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Console.Error.WriteLine("[exception] " + e);
        }

        // ---- components and lifecycle ----

        internal static bool IsGameScript(Type t) { return t.Assembly != stubs; }

        internal static bool CanAdd(Type t) { return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Transform).IsAssignableFrom(t); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in r.types)
                    if (!go.components.Any(c => !c.destroyed && t.IsInstanceOfType(c))) AddComponent(go, t);
            var comp = (Component)Activator.CreateInstance(type, true);
            Attach(go, comp);
            Begin();
            batch.Add(comp);
            if (go.placeholder || loadingScene) toFill.Add(comp);
            End();
            return comp;
        }

        private static void Attach(GameObject go, Component comp)
        {
            comp.go = go;
            go.components.Add(comp);
            if (comp is MonoBehaviour b) behaviours.Add(b);
        }

        internal static void Begin() { batchDepth++; }

        /// <summary>Closes a batch: fills placeholders of the components added in it, then wakes them.</summary>
        internal static void End()
        {
            if (--batchDepth > 0) return;
            batchDepth++;
            for (int i = 0; i < batch.Count; i++) if (toFill.Remove(batch[i])) Fill(batch[i]);
            List<Component> added = batch.ToList();
            batch.Clear();
            batchDepth--;
            foreach (MonoBehaviour b in added.OfType<MonoBehaviour>())
                if (!b.destroyed && b.go.activeInHierarchy) Wake(b);
        }

        internal static bool loadingScene;
        private static readonly HashSet<Component> toFill = new HashSet<Component>();

        private static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            if (b.enabledFlag && !b.destroyed && b.go.activeInHierarchy) Message(b, "OnEnable");
        }

        internal static void ActivityChanged(GameObject go, bool nowActive)
        {
            List<MonoBehaviour> affected = Descendants(go, true)
                .Where(g => g == go || g.activeSelfFlag && AncestorsActiveBelow(g, go))
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
            foreach (MonoBehaviour b in affected)
            {
                if (nowActive) Wake(b);
                else if (b.awoken)
                {
                    if (b.enabledFlag) Message(b, "OnDisable");
                    b.StopAllCoroutines();
                }
            }
        }

        private static bool AncestorsActiveBelow(GameObject g, GameObject top)
        {
            for (Transform t = g.transform.parent; t != null && t.gameObject != top; t = t.parent)
                if (!t.gameObject.activeSelfFlag) return false;
            return true;
        }

        /// <summary>Calls a message (Awake, Start, Update, OnDestroy ...) by name, public or private.</summary>
        internal static object Message(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator routine && (name == "Start" || name == "Awake" || name == "OnEnable")) b.StartCoroutine(routine);
                return result;
            }
            catch (Exception e) { LogException(e); return null; }
        }

        private static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.destroyed && b.awoken && b.isActiveAndEnabled) Message(b, name, args);
        }

        // ---- coroutines and Invoke ----

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); moved = false; c.stack.Clear(); }
                if (!moved)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; c.owner.coroutines.Remove(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= c.yieldFrame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.destroyed) continue;
                foreach (Coroutine c in b.coroutines.ToList())
                    if (!c.done && !b.destroyed && b.go.activeInHierarchy && Ready(c, endOfFrame)) Step(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = b, method = method, due = Time.time + time, rate = rate });
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.due - 1e-5f) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                if (i.owner.isActiveAndEnabled) Message(i.owner, i.method);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) DestroyComponent(c, active);
                go.destroyed = true;
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                RootOrder.Remove(go);
                all.Remove(go);
            }
            else if (obj is Component comp) DestroyComponent(comp, comp.go.activeInHierarchy);
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.awoken && active && b.enabledFlag) Message(b, "OnDisable");
                if (b.awoken) Message(b, "OnDestroy");
                b.StopAllCoroutines();
                behaviours.Remove(b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.go.components.Remove(c);
        }

        private static void RunDestroys()
        {
            foreach (var d in destroyQueue.ToList())
            {
                if (Time.time < d.Value - 1e-5f) continue;
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
        }

        // ---- scenes ----

        internal static int SceneCount { get { return sceneOrder.Count; } }
        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : "#" + index; }

        internal static void AddScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        internal static AsyncOperation RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pendingScene = name;
            var op = new AsyncOperation();
            pendingSceneOps.Add(op);
            return op;
        }

        internal static void LoadNow(string name)
        {
            foreach (GameObject root in Roots()) if (!root.kept) DestroyNow(root);
            activeScene = new Scene(name);
            Console.WriteLine("[engine] scene loaded: " + name);
            Begin();
            loadingScene = true;
            try { scenes[name](); }
            catch (Exception e) { LogException(e); }
            finally { loadingScene = false; End(); }
            SceneManager.RaiseSceneLoaded(activeScene);
        }

        // ---- placeholders ----

        internal static GameObject Placeholder(string name, GameObject parent)
        {
            var go = new GameObject(name) { placeholder = true };
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        private static readonly Dictionary<Component, int> depthOf = new Dictionary<Component, int>();

        /// <summary>Gives every null serialized field of an engine type a blank object, the way a scene would.</summary>
        private static void Fill(Component comp)
        {
            Type type = comp.GetType();
            if (!IsGameScript(type)) return;
            depthOf.TryGetValue(comp, out int depth);
            depthOf.Remove(comp);
            if (depth > PlaceholderDepth) return;
            foreach (FieldInfo f in SerializedFields(type))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(comp);
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (value == null || ((Object)value).destroyed)
                    {
                        Object made = Blank(ft, f.Name, comp.go, depth);
                        if (made != null) f.SetValue(comp, made);
                    }
                }
                else if (value == null && typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract)
                    f.SetValue(comp, Activator.CreateInstance(ft));
                else if (value == null && ElementType(ft) is Type et && typeof(Object).IsAssignableFrom(et))
                {
                    Array items = Array.CreateInstance(et, BlankListSize);
                    for (int i = 0; i < BlankListSize; i++) items.SetValue(Blank(et, f.Name + i, comp.go, depth), i);
                    f.SetValue(comp, ft.IsArray ? items : Activator.CreateInstance(ft, items));
                }
            }
        }

        private static Object Blank(Type t, string name, GameObject owner, int depth)
        {
            if (t == typeof(GameObject)) return Placeholder(name, owner);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (IsGameScript(t))
                {
                    // For a game-script type, the first live instance found anywhere, inactive
                    // ones included, is reused. A blank field can therefore end up pointing at an
                    // unrelated object, where Unity would leave the field unassigned.
                    Object existing = FindAll(t, true).FirstOrDefault(o => !((Component)o).go.placeholder);
                    if (existing != null) return existing;
                }
                GameObject go = Placeholder(name, owner);
                if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
                if (!CanAdd(t)) return null;
                var c = (Component)Activator.CreateInstance(t, true);
                Attach(go, c);
                depthOf[c] = depth + 1;
                batch.Add(c);
                toFill.Add(c);
                return c;
            }
            if (t.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != stubs; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }

        private static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized)
                        yield return f;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation = null)
        {
            if (IsNullObj(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                foreach (FieldInfo f in CopiedFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            Begin();
            GameObject result;
            try
            {
                result = CopyTree(source, map);
                result.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                if (parent != null) result.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) result.transform.position = position.Value;
                if (rotation.HasValue) result.transform.rotation = rotation.Value;
            }
            finally { End(); }
            return original is GameObject ? result : map[original];
        }

        private static bool IsNullObj(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { activeSelfFlag = src.activeSelfFlag, placeholder = src.placeholder, tag = src.tag };
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localScale = src.transform.localScale;
            dst.transform.localRotation = src.transform.localRotation;
            if (src.transform is RectTransform sr && dst.transform is RectTransform dr)
            {
                dr.sizeDelta = sr.sizeDelta; dr.pivot = sr.pivot;
            }
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed).ToList())
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour sb) ((Behaviour)copy).enabledFlag = sb.enabledFlag;
                Attach(dst, copy);
                batch.Add(copy);
                toFill.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                RootOrder.Remove(childCopy);
                childCopy.transform.parentTransform = dst.transform;
                dst.transform.children.Add(childCopy.transform);
            }
            return dst;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                // Events are not carried over. The copy's field stays null until Fill, in End,
                // gives it a new, empty event if the type is a game script, whereas Unity's
                // Instantiate copies an event's persistent, inspector-set listeners.
                if (v is Delegate || v is UnityEventBase) continue;
                if (v is Object o) v = map.TryGetValue(o, out Object m) ? m : o;
                else if (v is Array arr)
                {
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                    v = copy;
                }
                else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                    v = copy;
                }
                // Any other reference value is shared, not copied. A field holding an instance of
                // a serializable class, or such instances inside an array or list, ends up as the
                // same object in the original and the copy, whereas Unity's Instantiate gives the
                // copy its own instances.
                f.SetValue(dst, v);
            }
        }

        // ---- the frame ----

        internal static void Frame()
        {
            Time.frameCount++;
            // Unlike Unity, where deltaTime is the measured length of the last frame, every frame
            // here lasts exactly Step scaled by timeScale. That is 1/30 s at timeScale 1 and 0
            // while timeScale is 0.
            Time.deltaTime = Time.Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.Step;
            PlayerLoop.RaisePoll();
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.destroyed && !b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Message(b, "Start"); }
            RunCoroutinesFixed();
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Message(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Message(b, "LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
                foreach (AsyncOperation op in pendingSceneOps.ToList()) op.Finish();
                pendingSceneOps.Clear();
            }
        }

        /// <summary>
        /// Empty in this stub, so FixedUpdate is never sent to any script, unlike Unity, which
        /// calls it on a fixed timestep.
        /// </summary>
        private static void RunCoroutinesFixed() { }

        internal static void Reset()
        {
            foreach (GameObject go in all.ToList()) { foreach (Component c in go.components) c.destroyed = true; go.destroyed = true; }
            all.Clear(); RootOrder.Clear(); behaviours.Clear(); destroyQueue.Clear(); invokes.Clear(); batch.Clear(); depthOf.Clear(); toFill.Clear();
            Exceptions.Clear();
            batchDepth = 0; loadingScene = false;
            pendingScene = null; pendingSceneOps.Clear();
            activeScene = default(Scene);
            Time.time = 0; Time.realtimeSinceStartup = 0; Time.frameCount = 0; Time.timeScale = 1f;
            SceneManager.ClearHandlers();
            Application.QuitRequested = false;
            Input.Reset();
        }
    }
}
