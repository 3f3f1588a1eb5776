/*
 * Adds type classification helpers to System.Type.
 */
using System;
using System.Reflection;

namespace WinRTBridge
{
    internal static class TypeExtensions
    {
        public static bool IsStruct(this Type type)
        {
            var info = type.GetTypeInfo();
            // Enums, primitives and decimal are excluded, so int and decimal give false while a
            // user struct or DateTime gives true.
            return info.IsValueType && !info.IsEnum && !info.IsPrimitive && type != typeof(decimal);
        }

        public static bool IsGenericList(this Type type)
        {
            // Matches by name and namespace only, so every closed List<T> such as List<int>
            // passes, along with the open generic definition.
            return type.Name == "List`1" && type.Namespace == "System.Collections.Generic";
        }

        public static bool IsGenericDictionary(this Type type)
        {
            return type.Name == "Dictionary`2" && type.Namespace == "System.Collections.Generic";
        }

        public static bool IsUnityEngineObject(this Type t)
        {
            return typeof(UnityEngine.Object).GetTypeInfo().IsAssignableFrom(t.GetTypeInfo());
        }
    }
}
