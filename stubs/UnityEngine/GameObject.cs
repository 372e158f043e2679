// Stands in for the Unity engine: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> pComponents = new List<Component>();
		internal bool pActive = true;
		internal bool pAsset;
		internal bool pPersistent;
		Transform pTransform;
		int pLayer;

		public GameObject(string name) : this(name, true, Engine.sLoadingAsset) { }

		internal GameObject(string name, bool active, bool asset)
		{
			this.name = name;
			pActive = active;
			pAsset = asset;
			pTransform = new Transform();
			pTransform.pGameObject = this;
			pComponents.Add(pTransform);
			Engine.RegisterObject(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return pTransform; } }
		/// <summary>
		/// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and reports an
		/// error for other values.
		/// </summary>
		public int layer { get { return pLayer; } set { pLayer = value; } }
		public bool activeSelf { get { return pActive; } }
		public bool activeInHierarchy
		{
			get { return pActive && (pTransform.pParent == null || pTransform.pParent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == pActive) return;
			var before = Engine.Subtree(this).Select(g => g.activeInHierarchy).ToList();
			pActive = value;
			Engine.ActivationChanged(this, before);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rootOnly = name.StartsWith("/");
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go.transform.parent != null)) continue;
					Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.pGameObject = this;
			pComponents.Add(c);
			Engine.RegisterComponent(c);
			if (c is MonoBehaviour mb && !pAsset && activeInHierarchy) Engine.Awaken(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in pComponents)
				if (!c.pDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return pComponents.Where(c => !c.pDestroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<Component>();
			Collect(this, typeof(T), found, true);
			return found.Cast<T>().ToArray();
		}
		public Component GetComponentInChildren(Type type)
		{
			var found = new List<Component>();
			Collect(this, type, found, true);
			return found.FirstOrDefault();
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		static void Collect(GameObject go, Type type, List<Component> found, bool self)
		{
			if (!self && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.pChildren) Collect(child.gameObject, type, found, false);
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object
	{
		internal GameObject pGameObject;

		internal override string GetName() { return pGameObject != null ? pGameObject.name : ""; }
		internal override void SetName(string n) { if (pGameObject != null) pGameObject.name = n; }
		internal virtual void ResetClone() { }

		public GameObject gameObject { get { return pGameObject; } }
		public Transform transform { get { return pGameObject.transform; } }

		public Component GetComponent(Type type) { return pGameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return pGameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return pGameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return pGameObject.GetComponentInChildren<T>(); }

		public Rigidbody rigidbody { get { return pGameObject.rigidbody; } }
		public Collider collider { get { return pGameObject.collider; } }
		public Renderer renderer { get { return pGameObject.renderer; } }
		public Animation animation { get { return pGameObject.animation; } }
		public Camera camera { get { return pGameObject.camera; } }
		public ParticleSystem particleSystem { get { return pGameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		bool pEnabled = true;
		public bool enabled
		{
			get { return pEnabled; }
			set { if (pEnabled == value) return; pEnabled = value; EnabledChanged(); }
		}
		internal virtual void EnabledChanged() { }
	}
}
