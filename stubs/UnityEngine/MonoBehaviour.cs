// Stand-in for the Unity engine: Behaviour, MonoBehaviour and message dispatch by name
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if ((object)mb != null && mb.awoken && !World.building && !destroyed && gameObject.activeInHierarchy)
                {
                    Messages.Call(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || m.GetParameters().Length != 0)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Scheduler.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Scheduler.Stop(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Scheduler.Stop(this, c => c == routine);
        }

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Scheduler.IsInvoking(this, methodName);
        }
    }

    // Script messages are found by name on the most derived class that declares them (any access).
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (cache.TryGetValue((type, name), out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[(type, name)] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            return Find(mb.GetType(), name) != null;
        }

        // Calls a message with no argument (or one argument when args holds it); an exception is
        // printed and the caller goes on, as Unity does.
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length)
            {
                return;
            }
            Invoke(mb, m, args);
        }

        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object result;
            try
            {
                result = m.Invoke(mb, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                Scheduler.Start(mb, routine, null);
            }
        }

        // Printed like Debug.LogException: the exception and the script frames (not the reflection ones).
        internal static void LogException(Exception e)
        {
            List<string> lines = new List<string> { e.GetType().FullName + ": " + e.Message };
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                if (line.Contains("System.Reflection.") || line.Contains("InvokeStub_"))
                {
                    break;
                }
                lines.Add(line.TrimEnd());
            }
            Debug.LogError(string.Join("\n", lines));
        }

        internal static void Send(GameObject go, string name, bool hasValue, object value, SendMessageOptions options)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.destroyed)
                {
                    continue;
                }
                MethodInfo m = Find(mb.GetType(), name);
                if (m == null)
                {
                    continue;
                }
                received = true;
                int count = m.GetParameters().Length;
                if (count == 0)
                {
                    Invoke(mb, m, new object[0]);
                }
                else if (count == 1 && hasValue)
                {
                    Invoke(mb, m, new[] { value });
                }
                else
                {
                    Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }
    }
}
