// Stand-in for the Unity engine's Instantiate: copies an object tree. Each component is created fresh (its field
// initialisers run), then its serialized fields are copied; references into the copied tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        private const int MaxDepth = 10;

        /// <summary>
        /// A null source fails with a NullReferenceException when its name is read in CloneNodes,
        /// whereas Unity's Instantiate throws an ArgumentException for a null original.
        /// </summary>
        internal static GameObject Instantiate(GameObject source, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneNodes(source, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            root.name = source.name + "(Clone)";
            root.transform.Link(parent);
            if (worldPositionStays)
            {
                root.transform.position = source.transform.position;
            }
            root.UpdateLive();
            return root;
        }

        private static GameObject CloneNodes(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            foreach (Component component in source.Components)
            {
                if (component.isDestroyed)
                {
                    continue;
                }
                Component clone = component is Transform && component is not RectTransform
                    ? copy.transform
                    : (Component)CreateInstance(component.GetType());
                if (!ReferenceEquals(clone, copy.transform))
                {
                    copy.AttachComponent(clone);
                }
                map[component] = clone;
            }
            foreach (Transform child in source.transform.Children)
            {
                CloneNodes(child.gameObject, map).transform.Link(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = source.GetType(); t is not null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!SerializedFields.IsSerialized(field))
                    {
                        continue;
                    }
                    if (typeof(UnityEventBase).IsAssignableFrom(field.FieldType))
                    {
                        // Listeners added at run time are not serialized; the copy keeps its own event.
                        if (field.GetValue(target) is null)
                        {
                            field.SetValue(target, CreateInstance(field.FieldType));
                        }
                        continue;
                    }
                    field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value is null || value is string)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || (type.IsValueType && type.Assembly == typeof(ObjectCopier).Assembly))
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object result = type.IsValueType ? RuntimeHelpers.GetUninitializedObject(type) : CreateInstance(type);
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        private static object CreateInstance(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) is null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
        }
    }
}
