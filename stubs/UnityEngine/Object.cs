// Stand-in for the Unity engine: Object (naming, lifetime, Instantiate, Destroy, Find*)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;

        private readonly int instanceId = ++nextId;
        private string objectName = "";
        // True once the object is really destroyed (end of frame, scene load or reset).
        internal bool destroyed;

        public virtual string name
        {
            // Reading the name of a destroyed object just returns the stored string in this stub,
            // whereas Unity throws a MissingReferenceException.
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareObjects(this, o);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        private static bool CompareObjects(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull && bNull)
            {
                return true;
            }
            if (aNull)
            {
                return b.destroyed;
            }
            if (bNull)
            {
                return a.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return CompareObjects(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !CompareObjects(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return !CompareObjects(o, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }

        // Deferred to the end of the frame (or later by t seconds).
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null)
            {
                return;
            }
            World.pendingDestroys.Add(new World.DestroyRequest { target = obj, time = Time.time + t });
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go == null)
            {
                return;
            }
            if ((object)go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in World.FindAll(type))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in World.FindAll(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }
    }

    // Instantiate: copies a GameObject's whole hierarchy with every component's fields; references
    // that point inside the copied hierarchy are pointed at the copy's counterparts.
    internal static class Cloner
    {
        // Engine bookkeeping lives in these classes; their fields are not copied.
        private static readonly HashSet<Type> engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };

        private const BindingFlags InstanceFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // Only a GameObject or a Component can be cloned in this stub, and any other Object,
            // such as a ScriptableObject, fails this cast with an InvalidCastException, while
            // Unity clones any Object.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            List<Component> sourceComponents = new List<Component>();
            GameObject copy = CopyTree(source.transform, null, map, created, sourceComponents);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (Component c in sourceComponents)
            {
                CopyFields(c, map[c], map);
            }
            if (!World.building)
            {
                foreach (GameObject go in created)
                {
                    if (!go.destroyed && go.activeInHierarchy)
                    {
                        World.AwakeObject(go);
                    }
                }
            }
            return (Object)map[original];
        }

        private static GameObject CopyTree(Transform source, Transform parent, Dictionary<object, object> map, List<GameObject> created, List<Component> sourceComponents)
        {
            GameObject go = new GameObject(source.gameObject.name);
            created.Add(go);
            go.tag = source.gameObject.tag;
            go.layer = source.gameObject.layer;
            go.activeSelfFlag = source.gameObject.activeSelfFlag;
            if (source is RectTransform)
            {
                go.AddComponent(typeof(RectTransform));
            }
            go.transform.CopyLocal(source);
            if ((object)parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            map[source.gameObject] = go;
            map[source] = go.transform;
            foreach (Component c in source.gameObject.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                {
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                }
                MonoBehaviour mb = copy as MonoBehaviour;
                if ((object)mb != null)
                {
                    World.behaviours.Add(mb);
                }
                map[c] = copy;
                sourceComponents.Add(c);
            }
            sourceComponents.Add(source);
            foreach (Transform child in source.children)
            {
                CopyTree(child, go.transform, map, created, sourceComponents);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null; t = t.BaseType)
            {
                if (engineBases.Contains(t))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    object value;
                    // Every instance field not marked NonSerialized is copied here, private ones
                    // included, whereas Unity's Instantiate copies only serialized fields (public
                    // ones or those marked SerializeField), so a plain private field keeps the
                    // clone's own initial value there.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && TryCopy(f.GetValue(source), map, out value))
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        // False when the value is not copied (delegates and runtime-only objects keep the copy's own).
        private static bool TryCopy(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                result = mapped;
                return true;
            }
            if (value is Object)
            {
                return true;
            }
            if (value is Delegate)
            {
                return false;
            }
            Type type = value.GetType();
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    TryCopy(array.GetValue(i), map, out element);
                    copy.SetValue(element, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element;
                    TryCopy(item, map, out element);
                    copy.Add(element);
                }
                result = copy;
                return true;
            }
            // The game's own [Serializable] classes are copied field by field, as Unity serializes them.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // Registering the copy before its fields are filled makes two fields that share
                // one instance share one copy and lets a cycle end; Unity serializes such classes
                // by value, so a shared instance becomes separate copies there.
                map[value] = copy;
                for (Type t = type; t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(InstanceFields))
                    {
                        object element;
                        TryCopy(f.GetValue(value), map, out element);
                        f.SetValue(copy, element);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
