using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

/// <summary>
/// Turns save data into JSON text and back, keeping what Unity's serializer keeps: public fields
/// and [SerializeField] private ones (not [NonSerialized], not readonly, no properties).
/// </summary>
public static class Serializer
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UseSerializedFields } }
    };

    public static string SaveToString<T>(T obj)
    {
        return JsonSerializer.Serialize(obj, options);
    }

    public static T LoadFromString<T>(string text)
    {
        return JsonSerializer.Deserialize<T>(text, options);
    }

    private static void UseSerializedFields(JsonTypeInfo typeInfo)
    {
        if (typeInfo.Kind != JsonTypeInfoKind.Object)
        {
            return;
        }

        typeInfo.Properties.Clear();
        for (Type type = typeInfo.Type; type != null && type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                {
                    continue;
                }
                JsonPropertyInfo property = typeInfo.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                typeInfo.Properties.Add(property);
            }
        }

        // Like Unity, a class is made without calling a constructor that takes arguments.
        Type objectType = typeInfo.Type;
        if (objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
        {
            typeInfo.CreateObject = () => Activator.CreateInstance(objectType, true);
        }
        else
        {
            typeInfo.CreateObject = () => RuntimeHelpers.GetUninitializedObject(objectType);
        }
    }
}
