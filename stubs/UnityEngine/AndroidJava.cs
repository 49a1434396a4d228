// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass, handing calls to the C# stand-in registered for each Java class name
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        private static readonly Dictionary<string, Type> registry = new Dictionary<string, Type>();

        // The stand-in's instance (null for a class object).
        internal object instance;
        internal Type type;

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        protected AndroidJavaObject(string className, bool classOnly)
        {
            type = Lookup(className);
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            type = Lookup(className);
            object[] values = Unwrap(args);
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                object[] converted;
                if (Fits(c.GetParameters(), values, out converted))
                {
                    instance = c.Invoke(converted);
                    return;
                }
            }
            if (type.GetConstructor(Type.EmptyTypes) == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " takes " + values.Length + " arguments");
            }
            instance = Activator.CreateInstance(type);
        }

        internal static void Register(string javaClassName, Type standIn)
        {
            registry[javaClassName] = standIn;
        }

        private static Type Lookup(string className)
        {
            Type t;
            if (!registry.TryGetValue(className, out t))
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            return t;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Result<ReturnType>(Invoke(methodName, args));
        }

        private object Invoke(string methodName, object[] args)
        {
            object[] values = Unwrap(args);
            BindingFlags flags = BindingFlags.Public | (instance != null ? BindingFlags.Instance : BindingFlags.Static);
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                object[] converted;
                if (m.Name == methodName && Fits(m.GetParameters(), values, out converted))
                {
                    try
                    {
                        return m.Invoke(instance, converted);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw e.InnerException;
                    }
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.Name + "." + methodName);
        }

        internal static ReturnType Result<ReturnType>(object value)
        {
            if (typeof(ReturnType) == typeof(AndroidJavaObject))
            {
                return (ReturnType)(object)(value == null ? null : new AndroidJavaObject(value.GetType(), value));
            }
            if (value == null || value is ReturnType)
            {
                return (ReturnType)value;
            }
            return (ReturnType)Convert.ChangeType(value, typeof(ReturnType));
        }

        private static object[] Unwrap(object[] args)
        {
            object[] values = args == null ? new object[0] : (object[])args.Clone();
            for (int i = 0; i < values.Length; i++)
            {
                AndroidJavaObject o = values[i] as AndroidJavaObject;
                if (o != null)
                {
                    values[i] = o.instance;
                }
            }
            return values;
        }

        // The arguments fit when each one is null (for a reference parameter), assignable, or a convertible primitive.
        private static bool Fits(ParameterInfo[] parameters, object[] values, out object[] converted)
        {
            converted = null;
            if (parameters.Length != values.Length)
            {
                return false;
            }
            object[] result = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                Type p = parameters[i].ParameterType;
                object v = values[i];
                if (v == null)
                {
                    if (p.IsValueType)
                    {
                        return false;
                    }
                }
                else if (!p.IsInstanceOfType(v))
                {
                    if (!(v is IConvertible) || !(p.IsPrimitive || p == typeof(string)))
                    {
                        return false;
                    }
                    v = Convert.ChangeType(v, p);
                }
                result[i] = v;
            }
            converted = result;
            return true;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }

        // Registers the C# stand-in that answers for a Java class name.
        public static new void Register(string javaClassName, Type standIn)
        {
            AndroidJavaObject.Register(javaClassName, standIn);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f != null)
            {
                return Result<FieldType>(f.GetValue(null));
            }
            // This stub also answers from a static property when no static field has the name,
            // unlike Unity, which reads only Java static fields.
            PropertyInfo p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (p != null)
            {
                return Result<FieldType>(p.GetValue(null));
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + type.Name + "." + fieldName);
        }
    }
}
