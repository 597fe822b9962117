// Stand-in for the Unity engine's serialization rules: which fields it stores (public or [SerializeField], not
// [NonSerialized], of a type it can store), shared by Instantiate, Resources and JsonUtility, the last two through
// Newtonsoft.Json with enums by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        /// <summary>
        /// Enums are read and written by name here, whereas the engine's JsonUtility writes an enum
        /// as its number.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new()
        {
            ContractResolver = new FieldContractResolver(),
            Converters = { new StringEnumConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsNotSerialized
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                && IsSerializableType(field.FieldType, true);
        }

        // As the engine's serializer does for a new component, the serialized events it holds exist from the start.
        internal static void CreateEvents(object component)
        {
            for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (IsSerialized(field) && typeof(UnityEventBase).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract
                        && field.GetValue(component) is null)
                    {
                        field.SetValue(component, Activator.CreateInstance(field.FieldType));
                    }
                }
            }
        }

        private static bool IsSerializableType(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || typeof(UnityEventBase).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                return allowCollection && (!type.IsArray || type.GetArrayRank() == 1) && IsSerializableType(element, false);
            }
            return type.IsSerializable && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
                && type.Namespace?.StartsWith("System") != true;
        }

        // Engine objects cannot live in JSON, so fields that hold them are left out.
        private sealed class FieldContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t is not null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => (IsSerialized(f) || f.IsDefined(typeof(JsonPropertyAttribute), false)) && !IsEngineObject(f.FieldType)));
                    // Properties marked JsonProperty are also stored here, although the engine's
                    // serializer stores fields only and ignores that attribute.
                    members.AddRange(t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(p => p.IsDefined(typeof(JsonPropertyAttribute), false)));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = member is not PropertyInfo info || info.CanWrite;
                return property;
            }

            private static bool IsEngineObject(Type type)
            {
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : type;
                return typeof(Object).IsAssignableFrom(element);
            }
        }
    }
}
