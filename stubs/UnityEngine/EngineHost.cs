// Stand-in for the Unity engine: the host-facing class (scenes, frame loop, reset) and the scene's object registry
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pendingScene;

        public static float FrameTime { get; set; } = 1f / 30f;

        public static string CurrentScene { get; private set; }

        // Raised after each frame.
        public static event Action FrameEnded;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Destroys every object not kept with DontDestroyOnLoad and builds the scene: fields are
        // set during the build, then each new object gets Awake and OnEnable in creation order.
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // Only root objects are checked, and each child shares its root's fate, so the
            // children of a root kept with DontDestroyOnLoad stay too.
            foreach (GameObject go in World.objects.ToArray())
            {
                if (!go.destroyed && (object)go.transform.parent == null && !go.keepOnLoad)
                {
                    World.DestroyNow(go);
                }
            }
            World.Compact();
            World.createdDuringBuild.Clear();
            World.building = true;
            try
            {
                build();
            }
            finally
            {
                World.building = false;
            }
            CurrentScene = name;
            foreach (GameObject go in World.createdDuringBuild.ToArray())
            {
                // Objects built inactive get no Awake here, and ApplyActivation wakes them when
                // they become active.
                if (!go.destroyed && !go.isAsset && go.activeInHierarchy)
                {
                    World.AwakeObject(go);
                }
            }
            World.createdDuringBuild.Clear();
        }

        internal static void LoadSceneAtEndOfFrame(string name)
        {
            pendingScene = name;
        }

        // One frame: Start, fixed steps (FixedUpdate, triggers, WaitForFixedUpdate), Update,
        // coroutines, Invoke timers, LateUpdate, deferred destroys, then a pending scene load.
        public static void Step()
        {
            World.frame++;
            Time.BeginFrame(FrameTime);
            World.RunStarts();
            while (Time.BeginFixedStep())
            {
                try
                {
                    World.RunStarts();
                    World.Broadcast("FixedUpdate");
                    TriggerPhysics.Step();
                    Scheduler.ResumeFixed();
                }
                finally
                {
                    Time.EndFixedStep();
                }
            }
            World.RunStarts();
            World.Broadcast("Update");
            Scheduler.ResumeFrame();
            Scheduler.RunInvokes();
            World.Broadcast("LateUpdate");
            World.RunDestroys();
            Input.EndFrame();
            // A load asked for during this frame runs only after LateUpdate and the deferred
            // destroys, so the old scene finishes its frame first.
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            FrameEnded?.Invoke();
        }

        public static void Run(float seconds)
        {
            // The small offset absorbs float error, so a quotient such as 30.00001 still gives 30
            // frames, while Run(0.05f) at 1/30 s a frame gives a quotient of 1.5, which rounds up
            // to 2 frames.
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // Sets an instance field by name, searching the base classes too (private ones included).
        public static void SetField(object target, string fieldName, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(fieldName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null)
                {
                    continue;
                }
                // A value of another type is converted: the int 3 for a float field becomes 3f,
                // and an int for an enum field becomes that enum value, while null is stored as
                // given.
                if (value != null && !f.FieldType.IsInstanceOfType(value))
                {
                    value = f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : Convert.ChangeType(value, f.FieldType);
                }
                f.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().FullName, fieldName);
        }

        // The object and its children become an asset: no messages, not found, only copied.
        public static void MarkPrefab(GameObject go)
        {
            World.MakeAsset(go);
        }

        // As a fresh process start: no objects, the game's static fields at their first values,
        // the clocks at zero, no input, player prefs read again from their file.
        public static void Reset()
        {
            foreach (GameObject go in World.objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            World.objects.Clear();
            World.behaviours.Clear();
            World.createdDuringBuild.Clear();
            World.pendingDestroys.Clear();
            World.building = false;
            World.frame = 0;
            Scheduler.Clear();
            TriggerPhysics.Clear();
            pendingScene = null;
            CurrentScene = null;
            Time.Reset();
            Input.Clear();
            PlayerPrefs.Reload();
            ResetStatics();
        }

        private static void ResetStatics()
        {
            List<Type> types = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string name = a.GetName().Name;
                // Only assemblies that reference UnityEngine are reset, and the engine, the host,
                // test assemblies and dynamic ones are left out.
                if (name == "UnityEngine" || name == "Host" || name.EndsWith("Tests") || a.IsDynamic
                    || !a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                {
                    continue;
                }
                Type[] declared;
                try
                {
                    declared = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // Types that fail to load are skipped, and the rest are still reset.
                    declared = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in declared)
                {
                    // Constructed generic bases (Singleton<GameManager>) hold statics of their own.
                    for (Type b = t; b != null && b.Assembly == a; b = b.BaseType)
                    {
                        if (!b.ContainsGenericParameters && !types.Contains(b))
                        {
                            types.Add(b);
                        }
                    }
                }
            }
            const BindingFlags statics = BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (Type t in types)
            {
                foreach (FieldInfo f in t.GetFields(statics))
                {
                    // Const and readonly fields are not cleared here, and every other static goes
                    // to its type's default (0, false or null) before the initializers rerun.
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    }
                }
            }
            foreach (Type t in types)
            {
                if (t.TypeInitializer == null)
                {
                    continue;
                }
                // Reflection will not run a type initializer twice; a small method that calls it will.
                DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                try
                {
                    ((Action)rerun.CreateDelegate(typeof(Action)))();
                }
                catch (Exception e)
                {
                    // An initializer that throws is logged, and the remaining types are still
                    // rerun.
                    Messages.LogException(e);
                }
            }
        }
    }

    // The live scene: objects and behaviours in creation order, deferred destroys, activation.
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> createdDuringBuild = new List<GameObject>();
        internal static readonly List<DestroyRequest> pendingDestroys = new List<DestroyRequest>();
        internal static bool building;
        internal static int frame;

        internal struct DestroyRequest
        {
            internal Object target;
            internal double time;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building)
            {
                createdDuringBuild.Add(go);
            }
        }

        // A component added at run time to an active object is woken at once.
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            // Components that are not MonoBehaviours and those on prefab assets are never listed,
            // so they get no messages.
            if ((object)mb == null || c.gameObject.isAsset)
            {
                return;
            }
            behaviours.Add(mb);
            // During a scene build the waking is left to LoadScene, which wakes the built objects
            // once the build is over.
            if (!building && c.gameObject.activeInHierarchy)
            {
                Awaken(mb);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            // The behaviour is marked before Awake, so an activation change made inside Awake does
            // not wake it a second time.
            mb.awoken = true;
            Messages.Call(mb, "Awake");
            if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Messages.Call(mb, "OnEnable");
            }
        }

        internal static void AwakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.awoken && !mb.destroyed && go.activeInHierarchy)
                {
                    Awaken(mb);
                }
            }
        }

        // An asset and whatever is put under it leave the scene.
        internal static void MakeAsset(GameObject root)
        {
            foreach (GameObject g in Subtree(root))
            {
                g.isAsset = true;
                objects.Remove(g);
                createdDuringBuild.Remove(g);
                foreach (Component c in g.components)
                {
                    behaviours.Remove(c as MonoBehaviour);
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.transform, list);
            return list;
        }

        private static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                AddSubtree(child, list);
            }
        }

        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
        {
            return Subtree(root).Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
        }

        // After an activation change: OnDisable (and stopped coroutines) for objects that went
        // inactive, Awake/OnEnable for those that became active.
        internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
        {
            if (building)
            {
                return;
            }
            foreach (KeyValuePair<GameObject, bool> entry in before)
            {
                GameObject go = entry.Key;
                if (go.destroyed || go.isAsset)
                {
                    continue;
                }
                bool now = go.activeInHierarchy;
                if (entry.Value && !now)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null && mb.awoken && !mb.destroyed)
                        {
                            if (mb.enabledFlag)
                            {
                                Messages.Call(mb, "OnDisable");
                            }
                            Scheduler.StopAll(mb);
                        }
                    }
                }
                else if (!entry.Value && now)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        // The object is rechecked for each component, because an earlier
                        // component's Awake or OnEnable may have deactivated it again.
                        if ((object)mb == null || mb.destroyed || !go.activeInHierarchy)
                        {
                            continue;
                        }
                        if (!mb.awoken)
                        {
                            Awaken(mb);
                        }
                        else if (mb.enabledFlag)
                        {
                            Messages.Call(mb, "OnEnable");
                        }
                    }
                }
            }
        }

        // Active scene objects (not prefabs) of a type, GameObject included, in creation order.
        internal static List<Object> FindAll(Type type, bool firstOnly = false)
        {
            List<Object> found = new List<Object>();
            bool wantsObject = typeof(GameObject).IsAssignableFrom(type);
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (wantsObject)
                {
                    found.Add(go);
                }
                else
                {
                    foreach (Component c in go.components)
                    {
                        if (!c.destroyed && type.IsInstanceOfType(c))
                        {
                            found.Add(c);
                        }
                    }
                }
                // With firstOnly the scan stops after the first object that gives a match, and
                // that object may still add several components.
                if (firstOnly && found.Count > 0)
                {
                    break;
                }
            }
            return found;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return mb.awoken && mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy;
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Runs(mb) && Messages.Has(mb, message))
                {
                    Messages.Call(mb, message);
                }
            }
        }

        internal static void RunDestroys()
        {
            // Destroys asked for by OnDestroy are done in the same pass.
            List<DestroyRequest> due;
            while ((due = pendingDestroys.Where(r => r.time <= Time.timeD).ToList()).Count > 0)
            {
                pendingDestroys.RemoveAll(r => r.time <= Time.timeD);
                foreach (DestroyRequest r in due)
                {
                    DestroyNow(r.target);
                }
            }
            Compact();
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            GameObject go = target as GameObject;
            Component component = target as Component;
            if ((object)go != null)
            {
                List<GameObject> tree = Subtree(go);
                // A prefab asset is torn down without OnDisable or OnDestroy.
                if (!go.isAsset)
                {
                    foreach (GameObject g in tree)
                    {
                        if (!g.activeInHierarchy)
                        {
                            continue;
                        }
                        foreach (Component c in g.components.ToArray())
                        {
                            MonoBehaviour mb = c as MonoBehaviour;
                            if ((object)mb != null && mb.awoken && mb.enabledFlag && !mb.destroyed)
                            {
                                Messages.Call(mb, "OnDisable");
                            }
                        }
                    }
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            MonoBehaviour mb = c as MonoBehaviour;
                            if ((object)mb != null && mb.awoken && !mb.destroyed)
                            {
                                Messages.Call(mb, "OnDestroy");
                            }
                        }
                    }
                }
                if ((object)go.transform.parentTransform != null)
                {
                    go.transform.parentTransform.children.Remove(go.transform);
                    go.transform.parentTransform = null;
                }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null)
                        {
                            Scheduler.StopAll(mb);
                            Scheduler.CancelInvokes(mb, null);
                        }
                    }
                }
            }
            else if ((object)component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                MonoBehaviour mb = component as MonoBehaviour;
                if ((object)mb != null && mb.awoken && !component.gameObject.isAsset)
                {
                    if (mb.enabledFlag && component.gameObject.activeInHierarchy)
                    {
                        Messages.Call(mb, "OnDisable");
                    }
                    Messages.Call(mb, "OnDestroy");
                    Scheduler.StopAll(mb);
                    Scheduler.CancelInvokes(mb, null);
                }
                component.destroyed = true;
                component.gameObject.RemoveComponent(component);
            }
            else
            {
                target.destroyed = true;
            }
        }

        internal static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }
    }
}
