// Stand-in of the Unity engine (not Unity's code): Instantiate's deep copy of an object's
// hierarchy, its components and their serialized fields (public or [SerializeField], as Unity
// keeps them), with references inside the copied hierarchy pointing into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly object skip = new object();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			var source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			EngineHost.building++;
			GameObject copy;
			try
			{
				copy = CopyHierarchy(source, map);
				foreach (var pair in map.ToList())
				{
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
				}
			}
			finally { EngineHost.building--; }
			copy.name = source.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, false);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			ActivateTree(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform rect)
			{
				copy.components.Clear();
				var copiedRect = new RectTransform { sizeDelta = rect.sizeDelta, pivot = rect.pivot, localPosition = rect.localPosition, localScale = rect.localScale };
				copiedRect.gameObject = copy;
				copy.components.Add(copiedRect);
				map[source.transform] = copiedRect;
			}
			foreach (var component in source.components.Where(c => !(c is Transform)))
			{
				var instance = (Component)Activator.CreateInstance(component.GetType(), true);
				instance.gameObject = copy;
				copy.components.Add(instance);
				map[component] = instance;
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CopyHierarchy(child.gameObject, map).transform;
				childCopy.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy);
			}
			return copy;
		}

		static void ActivateTree(GameObject go)
		{
			var tree = new List<GameObject>();
			void Walk(GameObject g) { if (!g.activeInHierarchy) return; tree.Add(g); foreach (var child in g.transform.children) Walk(child.gameObject); }
			Walk(go);
			EngineHost.ActivateAll(tree);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (var field in JsonUtility.SerializedFields(from.GetType()))
			{
				var value = CopyValue(field.GetValue(from), map);
				if (value != skip) field.SetValue(to, value);
			}
		}

		// A [Serializable] class, or one derived from it (as the behaviour-tree tasks, which their
		// package serializes itself).
		static bool Serializable(Type type)
		{
			for (var t = type; t != null; t = t.BaseType) if (t.IsDefined(typeof(SerializableAttribute), false)) return true;
			return false;
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object obj) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
			var type = value.GetType();
			// Any struct is copied whole here, including fields that are not serialized. Unity
			// copies only the serialized fields of a [Serializable] struct and skips other
			// structs.
			if (value is string || type.IsValueType) return value;
			if (value is Delegate) return skip;
			// The map keeps one plain object shared when two fields point to it, so the copy
			// shares it too. Unity's serializer, without [SerializeReference], gives each field
			// its own separate copy.
			if (map.TryGetValue(value, out var known)) return known;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					var item = CopyValue(array.GetValue(i), map);
					copy.SetValue(item == skip ? null : item, i);
				}
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (var item in list)
				{
					var element = CopyValue(item, map);
					copy.Add(element == skip ? null : element);
				}
				return copy;
			}
			if (!Serializable(type)) return skip;
			var instance = Activator.CreateInstance(type, true);
			map[value] = instance;
			CopyFields(value, instance, map);
			return instance;
		}
	}
}
