// Stand-in for the Unity engine's serializer: default instances of serialized fields and the field copy behind Instantiate (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	internal static class Serialization
	{
		/// <summary>
		/// Nesting is followed only to depth 7 here, while Unity's serializer goes down to its
		/// depth limit of 10.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		// Serialized fields (public or [SerializeField], not static/readonly/[NonSerialized]) of t and its bases below Object.
		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						list.Add(f);
			found = list.ToArray();
			fields[type] = found;
			return found;
		}

		static bool IsPlain(Type t)
		{
			return (t.IsClass || t.IsValueType) && !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsGenericTypeDefinition
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object New(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Gives null serialized fields of [Serializable] class, List and array type an instance.
		internal static void Init(object target) { Init(target, 0); }

		static void Init(object target, int depth)
		{
			if (depth > MaxDepth) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(target);
				if (v == null)
				{
					if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
					else if (IsPlain(t) && !t.IsValueType)
					{
						object n = New(t);
						Init(n, depth + 1);
						f.SetValue(target, n);
					}
				}
				else if (IsPlain(t) && t.IsValueType)
				{
					Init(v, depth + 1);
					f.SetValue(target, v);
				}
			}
		}

		// Copies every serialized field of from into to; references into the copied hierarchy go through map.
		internal static void Copy(object from, object to, IDictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Value(f.GetValue(from), map, 0));
		}

		static object Value(object v, IDictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > MaxDepth) return v;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (IsList(t))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(Value(x, map, depth + 1));
				return n;
			}
			if (IsPlain(t))
			{
				object n = t.IsValueType ? v : New(t);
				foreach (FieldInfo f in Fields(t)) f.SetValue(n, Value(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}
}
