// Stands in for the Unity engine: Resources, AssetBundle, placeholder assets and prefabs read from JSON files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Texture : Object { }

	// nothing reads a material back: its textures and offsets are not kept
	public class Material : Object
	{
		internal Material() { }
		public void SetTexture(string propertyName, Texture texture) { }
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	public class Mesh : Object { }

	public class AudioClip : Object
	{
		internal AudioClip() { }
		/// <summary>
		/// The length is fixed at one second here, unlike Unity, where it is the clip's real
		/// duration in seconds.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// The length is fixed at one second here, unlike Unity, where it is the clip's real
		/// duration in seconds.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// <DataPath>/Resources/<path>.json is a prefab; anything else is a blank placeholder of that name
		public static Object Load(string path, Type systemTypeInstance)
		{
			// For a path that holds no asset, Unity's Resources.Load returns null. Here a
			// GameObject or Object request still gets an empty GameObject, and any other concrete
			// non-component Object type gets a blank object of that type.
			string file = Path.Combine(Engine.DataPath, "Resources", path);
			return Assets.Load(file, Path.GetFileName(path), systemTypeInstance, true);
		}
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, string> pFiles = new Dictionary<string, string>(StringComparer.Ordinal);

		// a folder stands for the bundle; its files are found by file name without extension
		public static AssetBundle CreateFromFile(string path)
		{
			if (!Directory.Exists(path)) return null;
			var bundle = new AssetBundle { name = Path.GetFileName(path.TrimEnd('/', '\\')) };
			foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string key = Path.GetFileNameWithoutExtension(f);
				if (!bundle.pFiles.ContainsKey(key)) bundle.pFiles[key] = f;
			}
			return bundle;
		}

		static string Key(string name) { return Path.GetFileNameWithoutExtension(name.Replace('\\', '/').Split('/').Last()); }

		public bool Contains(string name) { return pFiles.ContainsKey(Key(name)); }

		public Object Load(string name) { return Load(name, typeof(GameObject)); }

		public Object Load(string name, Type type)
		{
			string key = Key(name);
			pFiles.TryGetValue(key, out string file);
			if (type == typeof(GameObject) || type == typeof(Object))
				return file != null && file.EndsWith(".json") ? Assets.Prefab(file, key) : null;
			// A name that is not in the bundle still gives a blank asset of the requested
			// non-GameObject type here. In Unity, a name missing from the bundle gives null.
			string stem = file == null ? key : Path.Combine(Path.GetDirectoryName(file), key);
			return Assets.Load(stem, key, type, false);
		}
	}

	internal static class Assets
	{
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

		internal static void Reset() { sCache.Clear(); }

		// file: path without extension
		internal static Object Load(string file, string name, Type type, bool blankPrefab)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				if (File.Exists(file + ".json")) return Prefab(file + ".json", name);
				if (!blankPrefab) return null;
				return Cached("blank:" + file, () => Build(() => new GameObject(name)));
			}
			return Cached(type.FullName + ":" + file, () => Blank(type, name));
		}

		static Object Cached(string key, Func<Object> make)
		{
			if (sCache.TryGetValue(key, out Object o) && o) return o;
			o = make();
			sCache[key] = o;
			return o;
		}

		internal static Object Blank(Type type, string name)
		{
			if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		static GameObject Build(Func<GameObject> make)
		{
			bool was = Engine.sLoadingAsset;
			Engine.sLoadingAsset = true;
			try { return make(); }
			finally { Engine.sLoadingAsset = was; }
		}

		internal static GameObject Prefab(string file, string name)
		{
			return (GameObject)Cached("prefab:" + Path.GetFullPath(file), () =>
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					var members = new List<KeyValuePair<Component, JsonElement>>();
					GameObject root = Build(() => BuildObject(doc.RootElement, null, 0, name, members));
					foreach (var m in members) SetMembers(m.Key, m.Value, root);
					return root;
				}
			});
		}

		// Builds a scene (or, while loading an asset, an asset) hierarchy from placeholder prefab JSON.
		static GameObject BuildObject(JsonElement e, Transform parent, int parentLayer, string defaultName, List<KeyValuePair<Component, JsonElement>> members)
		{
			var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName);
			go.layer = parentLayer;
			if (e.TryGetProperty("layer", out JsonElement l))
				go.layer = l.ValueKind == JsonValueKind.Number ? l.GetInt32() : LayerMask.NameToLayer(l.GetString());
			if (e.TryGetProperty("active", out JsonElement a)) go.pActive = a.GetBoolean();
			Transform t = go.transform;
			if (parent != null) { t.pParent = parent; parent.pChildren.Add(t); }
			if (e.TryGetProperty("position", out JsonElement p)) t.pLocalPosition = (Vector3)Convert(p, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out JsonElement r)) t.pLocalRotation = (Quaternion)Convert(r, typeof(Quaternion), null);
			if (e.TryGetProperty("scale", out JsonElement s)) t.pLocalScale = (Vector3)Convert(s, typeof(Vector3), null);
			if (e.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Type type = FindType(typeName);
					if (type == null) { Engine.Print("Warning: prefab component type not found: " + typeName); continue; }
					Component comp = type == typeof(Transform) ? t : go.AddComponent(type);
					members.Add(new KeyValuePair<Component, JsonElement>(comp, c));
				}
			if (e.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement c in children.EnumerateArray())
					BuildObject(c, t, go.layer, "GameObject", members);
			return go;
		}

		internal static Type FindType(string name)
		{
			if (sTypes.TryGetValue(name, out Type found)) return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
				found = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (found != null) break;
			}
			if (found != null) sTypes[name] = found;
			return found;
		}

		static void SetMembers(Component comp, JsonElement e, GameObject root)
		{
			foreach (JsonProperty prop in e.EnumerateObject())
			{
				if (prop.Name == "type") continue;
				if (prop.Name == "clips" && comp is Animation anim)
				{
					foreach (JsonElement c in prop.Value.EnumerateArray())
						anim.AddClip((AnimationClip)Blank(typeof(AnimationClip), c.GetString()), c.GetString());
					continue;
				}
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;
				FieldInfo f = comp.GetType().GetField(prop.Name, flags);
				PropertyInfo p = f == null ? comp.GetType().GetProperty(prop.Name, flags) : null;
				Type type = f?.FieldType ?? (p != null && p.CanWrite ? p.PropertyType : null);
				if (type == null) { Engine.Print("Warning: prefab field not found: " + comp.GetType().Name + "." + prop.Name); continue; }
				object value = Convert(prop.Value, type, root);
				if (f != null) f.SetValue(comp, value);
				else p.SetValue(comp, value);
			}
		}

		static float F(JsonElement e, int i) { return e.GetArrayLength() > i ? e[i].GetSingle() : 0f; }

		static object Convert(JsonElement e, Type type, GameObject root)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
			if (type == typeof(bool)) return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
			if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString(), true) : Enum.ToObject(type, e.GetInt32());
			if (type.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), type);
			if (type == typeof(Vector3)) return new Vector3(F(e, 0), F(e, 1), F(e, 2));
			if (type == typeof(Vector2)) return new Vector2(F(e, 0), F(e, 1));
			if (type == typeof(Color)) return new Color(F(e, 0), F(e, 1), F(e, 2), e.GetArrayLength() > 3 ? F(e, 3) : 1f);
			if (type == typeof(Quaternion))
				return e.GetArrayLength() > 3 ? new Quaternion(F(e, 0), F(e, 1), F(e, 2), F(e, 3)) : Quaternion.Euler(F(e, 0), F(e, 1), F(e, 2));
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				// a name or path of an object in the same prefab
				string path = e.GetString();
				Transform t = path == root.name ? root.transform : root.transform.Find(path) ?? Engine.Subtree(root).Select(g => g.transform).FirstOrDefault(x => x.name == path);
				if (t == null) return null;
				return type == typeof(GameObject) ? t.gameObject : (object)t.gameObject.GetComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type)) return Blank(type, e.GetString());
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				Array arr = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) arr.SetValue(Convert(x, et, root), i++);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement x in e.EnumerateArray()) list.Add(Convert(x, type.GetGenericArguments()[0], root));
				return list;
			}
			return JsonSerializer.Deserialize(e.GetRawText(), type);
		}
	}
}
