// Stand-in for the Unity player loop, the host's side of the engine: scene loading, Awake/Start,
// frames (fixed steps and triggers, Update, coroutines, Invoke, OnGUI, Destroy), Instantiate and
// the messages found by name. The example program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Pending
        {
            public Object target;
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Pending> destroys = new List<Pending>();
        static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool building;
        static string pendingLevel;
        static string prefsPath = "PlayerPrefs.txt";

        /// <summary>The source of Random.Range; a test may put a fixed one here.</summary>
        public static System.Random Random = new System.Random();
        /// <summary>Lines of Debug.Log, Application.OpenURL and caught script exceptions, oldest first.</summary>
        public static readonly List<string> Output = new List<string>();
        /// <summary>What GUI.Label drew in the last frame.</summary>
        public static string GuiText = "";
        public static int Errors;

        /// <summary>The file PlayerPrefs.Save writes and the next run reads.</summary>
        public static string PrefsPath
        {
            get { return prefsPath; }
            set { prefsPath = value; PlayerPrefs.Reload(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Marks a built hierarchy as a template outside the scene: it never wakes or updates.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform)
                Prefab(child.gameObject);
            return go;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void Log(string line)
        {
            Output.Add(line);
        }

        /// <summary>Destroys every object, kept ones too, and forgets all pending work.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                DestroyNow(go);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            keysDown.Clear();
            pendingLevel = null;
            Time.timeScale = 1;
            Output.Clear();
            GuiText = "";
            Errors = 0;
        }

        internal static void RequestLoad(string name)
        {
            pendingLevel = name;
        }

        static void LoadPending()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keep)
                    DestroyNow(go);
            }
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Log("Scene '" + name + "' couldn't be loaded");
                return;
            }
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (Component c in components.ToArray())
                WakeOne(c as MonoBehaviour);
        }

        /// <summary>Runs one frame of dt real seconds.</summary>
        public static void Frame(float dt)
        {
            if (pendingLevel != null)
                LoadPending();
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.frameCount++;
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                PhysicsStep();
                Time.deltaTime = frameDelta;
            }
            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            GuiText = "";
            Broadcast("OnGUI");
            RunDestroys();
            keysDown.Clear();
            if (pendingLevel != null)
                LoadPending();
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.gameObject.InScene && mb.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.started && mb.enabled && Live(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.started && mb.enabled && Live(mb))
                    Call(mb, message, null, false);
            }
        }

        internal static void Send(GameObject go, string message, object arg, bool hasArg)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed)
                    Call(mb, message, arg, hasArg);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
                return;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { hasArg ? arg : null };
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null)
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Errors++;
                Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + mb.GetType().Name + "." + name + ")\n" + e.InnerException.StackTrace);
            }
        }

        static void WakeOne(MonoBehaviour mb)
        {
            if (mb != null && !mb.awoken && Live(mb))
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
        }

        internal static void Wake(GameObject go)
        {
            if (building || !go.InScene || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                WakeOne(c as MonoBehaviour);
            foreach (Transform child in go.transform)
                Wake(child.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now)
                Wake(go);
            else if (was && !now)
                StopCoroutines(go);
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in coroutines)
            {
                for (Transform t = co.owner.transform; t != null; t = t.parent)
                {
                    if (t == go.transform)
                        co.done = true;
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == mb)
                    co.done = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!Live(mb))
            {
                Log("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = mb;
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Errors++;
                    Log(e.GetType().Name + ": " + e.Message + " (coroutine of " + co.owner.GetType().Name + ")\n" + e.StackTrace);
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                IEnumerator nested = top.Current as IEnumerator;
                if (nested != null)
                {
                    co.stack.Push(nested);
                    continue;
                }
                WaitForSeconds wait = top.Current as WaitForSeconds;
                co.wakeAt = Time.now + (wait != null ? wait.seconds : 0);
                co.frame = Time.frameCount;
                return;
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && !Live(co.owner))
                    co.done = true;
                if (!co.done && Time.frameCount > co.frame && Time.now >= co.wakeAt - 1e-6)
                    Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time)
        {
            Pending p = new Pending();
            p.owner = mb;
            p.method = method;
            p.at = Time.now + time;
            invokes.Add(p);
        }

        // Takes the entries whose time has come out of the list, oldest first.
        static List<Pending> Due(List<Pending> list)
        {
            List<Pending> due = list.FindAll(p => Time.now >= p.at - 1e-6);
            list.RemoveAll(due.Contains);
            return due;
        }

        static void RunInvokes()
        {
            foreach (Pending p in Due(invokes))
            {
                if (!p.owner.destroyed)
                    Call(p.owner, p.method, null, false);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            Pending p = new Pending();
            p.target = obj;
            p.at = Time.now + t;
            destroys.Add(p);
        }

        static void RunDestroys()
        {
            foreach (Pending p in Due(destroys))
            {
                if (p.target is GameObject)
                    DestroyNow((GameObject)p.target);
                else if (p.target is Component && !p.target.destroyed)
                    DestroyComponent((Component)p.target);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.transform)
                DestroyNow(child.gameObject);
            StopCoroutines(go);
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            go.destroyed = true;
            go.transform.SetParentKeepLocal(null);
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            components.Remove(c);
        }

        // Physics: bodies move by their velocity, then overlapping box colliders get their trigger
        // messages both ways (OnTriggerEnter in 3D; OnTriggerEnter2D and OnTriggerStay2D in 2D).
        static void PhysicsStep()
        {
            foreach (Component c in components.ToArray())
            {
                Rigidbody2D body = c as Rigidbody2D;
                if (body != null && body.gameObject.InScene && body.gameObject.activeInHierarchy)
                    body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.fixedDeltaTime);
            }
            List<Component> boxes = new List<Component>();
            foreach (Component c in components)
            {
                if (Solid(c))
                    boxes.Add(c);
            }
            HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Component a = boxes[i];
                    Component b = boxes[j];
                    if ((a is Collider) != (b is Collider) || !(Trigger(a) || Trigger(b)) || Related(a, b) || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    bool enter = !touching.Contains((a, b));
                    if (a is Collider)
                    {
                        if (enter)
                            TriggerBoth(a, b, "OnTriggerEnter");
                    }
                    else
                    {
                        if (enter)
                            TriggerBoth(a, b, "OnTriggerEnter2D");
                        TriggerBoth(a, b, "OnTriggerStay2D");
                    }
                }
            }
            touching = now;
        }

        static bool Solid(Component c)
        {
            Collider c3 = c as Collider;
            Collider2D c2 = c as Collider2D;
            bool on = (c3 != null && c3.enabled) || (c2 != null && c2.enabled);
            return on && !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy;
        }

        static bool Trigger(Component c)
        {
            Collider c3 = c as Collider;
            return c3 != null ? c3.isTrigger : ((Collider2D)c).isTrigger;
        }

        static bool Related(Component a, Component b)
        {
            for (Transform t = a.transform; t != null; t = t.parent)
            {
                if (t == b.transform)
                    return true;
            }
            for (Transform t = b.transform; t != null; t = t.parent)
            {
                if (t == a.transform)
                    return true;
            }
            return false;
        }

        internal static void Box(Component c, out Vector2 min, out Vector2 max)
        {
            BoxCollider b3 = c as BoxCollider;
            BoxCollider2D b2 = c as BoxCollider2D;
            Vector2 center = c.transform.position;
            Vector2 half = (b3 != null ? (Vector2)b3.size : b2.size) * 0.5f;
            min = center - half;
            max = center + half;
        }

        static bool Overlap(Component a, Component b)
        {
            Vector2 amin, amax, bmin, bmax;
            Box(a, out amin, out amax);
            Box(b, out bmin, out bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
        }

        static void TriggerBoth(Component a, Component b, string message)
        {
            if (Solid(a) && Solid(b))
                Send(a.gameObject, message, b, true);
            if (Solid(a) && Solid(b))
                Send(b.gameObject, message, a, true);
        }

        internal static IEnumerable<Collider2D> Colliders2D()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Collider2D && Solid(c))
                    yield return (Collider2D)c;
            }
        }

        // Instantiate: copies the hierarchy and the components' serialized fields (public ones of
        // plain values, engine objects, and arrays or lists of those); references to objects inside
        // the copied hierarchy are pointed at the copy's parts.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null))
                source = ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.active = source.active;
            go.transform.SetParentKeepLocal(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component made = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(f.FieldType))
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static bool Copyable(Type type)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return Copyable(type.GetElementType());
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Copyable(type.GetGenericArguments()[0]);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array made = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    made.SetValue(Remap(array.GetValue(i), map), i);
                return made;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList made = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    made.Add(Remap(item, map));
                return made;
            }
            return value;
        }
    }
}
