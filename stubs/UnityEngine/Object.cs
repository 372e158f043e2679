// Stands in for the Unity engine: UnityEngine.Object with fake null, Destroy and Instantiate (deep clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId = 1;
		internal int pId = sNextId++;
		internal bool pDestroyed;
		string pName = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return pName; }
		internal virtual void SetName(string n) { pName = n; }

		public override string ToString() { return pDestroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.pDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.DestroyLater(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.pPersistent = true;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A shallow copy, so reference fields such as lists stay shared with the original,
				// whereas Unity's Instantiate copies serialized fields into new objects.
				Object copy = original.MemberwiseCloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
			Engine.Activate(root);
			return map[original];
		}

		internal Object MemberwiseCloneObject()
		{
			var o = (Object)MemberwiseClone();
			o.pId = sNextId++;
			o.pDestroyed = false;
			return o;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.pActive, false);
			go.layer = src.layer;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.pParent = parent;
			if (parent != null) parent.pChildren.Add(t);
			t.pLocalPosition = st.pLocalPosition;
			t.pLocalRotation = st.pLocalRotation;
			t.pLocalScale = st.pLocalScale;
			foreach (Component c in src.pComponents)
			{
				if (c is Transform || c.pDestroyed) continue;
				// The clone keeps every field of the original, private and non-serialized ones
				// included, unlike Unity, which copies only serialized fields and leaves the rest
				// at their initial values.
				var copy = (Component)c.MemberwiseCloneObject();
				copy.pGameObject = go;
				copy.ResetClone();
				go.pComponents.Add(copy);
				Engine.RegisterComponent(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.pChildren.ToArray())
				CloneTree(child.gameObject, t, map);
			return go;
		}

		// Copies of collections, and references into the cloned hierarchy point at the clones.
		static void RemapFields(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					object nv = Remap(v, map);
					if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				if (a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType)
			{
				Type g = vt.GetGenericTypeDefinition();
				if (g == typeof(List<>))
				{
					var list = (IList)Activator.CreateInstance(vt);
					foreach (object e in (IList)v) list.Add(Remap(e, map));
					return list;
				}
				if (g == typeof(Dictionary<,>))
					return vt.GetConstructor(new[] { typeof(IDictionary<,>).MakeGenericType(vt.GetGenericArguments()) }).Invoke(new[] { v });
				if (g == typeof(HashSet<>))
					return vt.GetConstructor(new[] { typeof(IEnumerable<>).MakeGenericType(vt.GetGenericArguments()) }).Invoke(new[] { v });
			}
			return v;
		}
	}
}
