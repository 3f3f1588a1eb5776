/*
 * Reflection helpers that walk a type's base-class chain through TypeInfo's declared members,
 * stopping before System.Object. One collects fields; the other finds a method by name, by static
 * or instance kind, and by exact parameter types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WinRTBridge
{
	internal static class InternalUtils
	{
		/// <summary>
		/// Recurses into the base first, so base fields come before the type's own fields; for C
		/// deriving from B, B's fields precede C's. Static fields are filtered out once at the end,
		/// over the whole collected list.
		/// </summary>
		internal static IEnumerable<FieldInfo> GetFields(this TypeInfo typeInfo, bool flattenHierarchy, bool includeStatics)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			if (flattenHierarchy)
			{
				Type baseType = typeInfo.BaseType;
				if (baseType != null && baseType != typeof(object))
				{
					list.AddRange(GetFields(baseType.GetTypeInfo(), flattenHierarchy, includeStatics));
				}
			}
			list.AddRange(typeInfo.DeclaredFields);
			if (!includeStatics)
			{
				return list.Where((x) => !x.IsStatic);
			}
			return list;
		}
		
		/// <summary>
		/// Checks the type's own methods before recursing into its base. A null methodParamTypes
		/// returns the first method with a matching name. Otherwise each parameter type must be
		/// exactly equal, and assignable types do not count.
		/// </summary>
		internal static MethodInfo GetMethod(Type classType, string methodName, bool searchBaseTypes, bool instanceMethod, Type[] methodParamTypes)
		{
			MethodInfo[] methods = classType.GetTypeInfo().DeclaredMethods.Where((method) => method.Name == methodName && method.IsStatic != instanceMethod).ToArray();
			foreach (MethodInfo methodInfo in methods)
			{
				if (methodParamTypes == null)
				{
					return methodInfo;
				}
				ParameterInfo[] parameters = methodInfo.GetParameters();
				if (parameters.Length == methodParamTypes.Length)
				{
					bool parametersMatch = true;
					for (int j = 0; j < parameters.Length && parametersMatch; j++)
					{
						parametersMatch = (parameters[j].ParameterType == methodParamTypes[j]);
					}
					if (parametersMatch)
					{
						return methodInfo;
					}
				}
			}
			if (searchBaseTypes)
			{
				classType = classType.GetTypeInfo().BaseType;
				if (classType != null && classType != typeof(object))
				{
					return GetMethod(classType, methodName, searchBaseTypes, instanceMethod, methodParamTypes);
				}
			}
			// Reached when nothing matched, or when the search stopped at a type with no base or
			// at System.Object.
			return null;
		}
	}
}
