// Stand-in for the Unity engine's serializer, written for this project: which fields a component
// keeps (public or [SerializeField], of a serializable type), the values a loaded component starts
// with (UnityEvents, arrays, lists, strings and [Serializable] classes are never null), and the
// deep copy that Instantiate makes, with references inside the copy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Serializer
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static bool IsEngineType(Type t)
		{
			return t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("DG."));
		}

		/// <summary>The fields Unity keeps for a type; the engine's own components keep all of their
		/// state but the bookkeeping of Object and Component.</summary>
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					bool engineState = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
					if ((engineState || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
						list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
				return true;
			// Arrays and lists nest here (an int[][] or a List<int[]> field is kept), while Unity
			// serializes neither. A [Serializable] collection class such as Dictionary also passes
			// the last test, though Unity keeps no dictionaries.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && IsEngineType(t))
				return true;
			return !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static void CreateSerializedDefaults(object target, int depth = 0)
		{
			// Defaults stop after eight nested levels here, where Unity's serialization depth
			// limit is ten.
			if (depth > 7)
				return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType))
					continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(string))
					value = "";
				else if (t.IsArray)
					value = Array.CreateInstance(t.GetElementType(), 0);
				else if (!t.IsValueType && !IsEngineType(t) || typeof(UnityEventBase).IsAssignableFrom(t))
				{
					value = Activator.CreateInstance(t, true);
					if (!typeof(UnityEventBase).IsAssignableFrom(t))
						CreateSerializedDefaults(value, depth + 1);
				}
				if (value != null)
					f.SetValue(target, value);
			}
		}

		internal static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
				f.SetValue(target, Copy(f.GetValue(source), map));
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			Type t = value.GetType();
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType && IsEngineType(t))
				return value;
			if (value is UnityEventBase)
				return ((UnityEventBase)value).Clone(map);
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(Copy(source.GetValue(i), map), i);
				return copy;
			}
			if (!IsSerializable(t) && !(value is IList))
				return value;
			object result = Activator.CreateInstance(t, true);
			if (value is IDictionary)
				foreach (DictionaryEntry entry in (IDictionary)value)
					((IDictionary)result)[Copy(entry.Key, map)] = Copy(entry.Value, map);
			else if (value is IList)
				foreach (object item in (IList)value)
					((IList)result).Add(Copy(item, map));
			CopyFields(value, result, map);
			return result;
		}
	}
}
