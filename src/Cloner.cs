/*
 * Copies an object graph by reflection. Clone starts the recursive Copy with a map from originals
 * to their copies, compared by reference, so an object reached twice is copied once and cycles
 * end. Arrays become new arrays of copied elements. Any other object is shallow-cloned with
 * MemberwiseClone, and then each field of a non-simple type is replaced by its own copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace _LIB
{
    /// <summary>
    /// Deep copies of plain objects (configs): every field is copied recursively; strings, enums,
    /// primitives, delegates and engine objects (prefabs, textures) are shared.
    /// </summary>
    public static class Cloner
    {
        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static T Clone<T>(T original)
        {
            return (T)Copy(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        private static bool IsShared(Type type, object value)
        {
            return type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is Type ||
                   value is Delegate || value is UnityEngine.Object;
        }

        private static object Copy(object original, Dictionary<object, object> copies)
        {
            if (original == null) return null;
            Type type = original.GetType();
            if (IsShared(type, original)) return original;
            object copy;
            // Value types are boxed afresh on each read, so only references are looked up.
            if (!type.IsValueType && copies.TryGetValue(original, out copy)) return copy;

            var array = original as Array;
            if (array != null)
            {
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                // It is registered before its elements are copied, so an array that contains
                // itself gets the new array back.
                copies[original] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(Copy(array.GetValue(i), copies), i);
                }
                return arrayCopy;
            }

            copy = MemberwiseCloneMethod.Invoke(original, null);
            if (!type.IsValueType) copies[original] = copy;
            // DeclaredOnly on each level of the hierarchy reaches inherited private fields, which
            // one GetFields call on the type leaves out.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // The shallow clone already holds the right values for these fields.
                    if (field.FieldType.IsPrimitive || field.FieldType.IsEnum || field.FieldType == typeof(string)) continue;
                    field.SetValue(copy, Copy(field.GetValue(original), copies));
                }
            }
            return copy;
        }
    }
}
