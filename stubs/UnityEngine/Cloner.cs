// Stand-in for the Unity engine's Instantiate: copies a GameObject tree with its components'
// serialized fields (engine components: all their state), pointing references inside the copied
// tree at the copies, then wakes the copies as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(GameObject), typeof(Transform) };

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>();
			if (source == null)
			{
				Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = asset;
				CopyFields(original, asset, map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(source, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Engine.WakeCopy(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			go.activeSelfFlag = src.activeSelfFlag;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				Engine.Attach(go, nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.owner.destroyed) continue;
				GameObject cc = CopyTree(child.owner, map, pairs);
				cc.transform.parentTransform = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (engineBases.Contains(t)) continue;
				bool engineType = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f, engineType)) continue;
					if (t == typeof(Behaviour) && f.Name != "enabledFlag") continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map, engineType));
				}
			}
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsNotSerialized || f.IsLiteral) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return engineType;
			if (engineType) return !f.IsInitOnly;
			return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, bool engineType)
		{
			if (value == null) return null;
			if (value is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Type type = value.GetType();
			if (type.IsValueType || value is string || value is Delegate) return value;
			if (value is Array arr)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, engineType), i);
				return copy;
			}
			if (value is IDictionary dict)
			{
				// A dictionary in a game script's field comes back null here. The engine does not
				// serialize dictionaries, so in Unity the copy keeps whatever the field's
				// initializer gave it.
				if (!engineType) return null;
				var copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in dict) copy[e.Key] = CloneValue(e.Value, map, engineType);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CloneValue(item, map, engineType));
				return copy;
			}
			if (type.IsSerializable || engineType && type.Assembly == engineAssembly)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// The field of a game script whose class is not serializable is set to null here. In
			// Unity such a field is not copied, so the clone keeps its initializer's value.
			return engineType ? value : null;
		}
	}
}
