// Stands in for the Unity engine: the frame loop, lifecycle, scheduling and the API the host and tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "assets");
		public static string PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "JungleRunner");
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
		public static Action<string> SceneBuilder;
		public static bool QuitRequested;
		public static List<string> Log = new List<string>();

		class Invocation { internal MonoBehaviour b; internal string name; internal double time; }

		internal static bool sLoadingAsset, sInFrame;
		static bool sLoadingLevel;
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		internal static List<Collider> sColliders = new List<Collider>();
		internal static List<Rigidbody> sBodies = new List<Rigidbody>();
		static List<Invocation> sInvokes = new List<Invocation>();
		static List<Coroutine> sCoroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> sDestroys = new List<KeyValuePair<Object, double>>();
		static string sPendingLevel;
		static double sFixedAccumulator;

		public static void Print(string line)
		{
			Log.Add(line);
			Console.Out.WriteLine(line);
		}

		// the game's frames only, without the reflection call that ran the message
		internal static void Report(Exception e)
		{
			string text = e.ToString();
			int cut = text.IndexOf("\n   at InvokeStub_");
			if (cut < 0) cut = text.IndexOf("\n   at System.Reflection.");
			Print("Exception: " + (cut < 0 ? text : text.Substring(0, cut).TrimEnd()));
		}

		public static void Reset()
		{
			foreach (GameObject go in sObjects)
			{
				go.pDestroyed = true;
				foreach (Component c in go.pComponents) c.pDestroyed = true;
			}
			sObjects.Clear(); sBehaviours.Clear(); sColliders.Clear(); sBodies.Clear();
			sInvokes.Clear(); sCoroutines.Clear(); sDestroys.Clear();
			sPendingLevel = null;
			sFixedAccumulator = 0;
			sInFrame = sLoadingAsset = sLoadingLevel = false;
			QuitRequested = false;
			Log.Clear();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			Assets.Reset();
			PlayerPrefs.Reset();
			Application.Reset();
			Random.Reset();
		}

		public static void Frame()
		{
			if (sInFrame) throw new InvalidOperationException("Engine.Frame called inside a frame");
			sInFrame = true;
			try
			{
				Time.sFrameCount++;
				// Each frame advances exactly 0.02 seconds, scaled by timeScale. This differs from
				// Unity, where the time step follows the real length of each frame.
				Time.sTime += 0.02 * Time.timeScale;
				Time.sRealtime += 0.02;
				Input.NextFrame();
				RunStarts();
				sFixedAccumulator += 0.02 * Time.timeScale;
				while (sFixedAccumulator >= Time.fixedDeltaTime - 1e-6)
				{
					sFixedAccumulator -= Time.fixedDeltaTime;
					Time.sInFixed = true;
					Pass("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
					Time.sInFixed = false;
				}
				Pass("Update");
				RunInvokes();
				RunCoroutines();
				Pass("LateUpdate");
				foreach (MonoBehaviour b in sBehaviours.ToArray())
				{
					if (!b.pStarted || !Live(b)) continue;
					GUI.Begin(b);
					// OnGUI runs once per behaviour per frame here. Unity calls it several times a
					// frame, once for each GUI event, such as layout, repaint and input.
					Messages.Call(b, "OnGUI");
				}
				GUI.Begin(null);
				// A click that met no button is lost, as on an empty spot of the screen.
				GUI.sClicks.Clear();
				RunDestroys();
				RunPendingLevel();
			}
			finally
			{
				sInFrame = false;
				Time.sInFixed = false;
			}
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / 0.02);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void KeyDown(string key) { Input.Press(key, true); }
		public static void KeyUp(string key) { Input.Press(key, false); }
		public static void ClickGui(string text) { GUI.sClicks.Add(text.Trim()); }

		public static GameObject[] Roots() { return SceneObjects().Where(g => g.transform.parent == null).ToArray(); }
		public static IEnumerable<GameObject> AllObjects() { return SceneObjects().ToArray(); }

		internal static IEnumerable<GameObject> SceneObjects() { return sObjects.Where(g => !g.pDestroyed && !g.pAsset); }

		internal static void RegisterObject(GameObject go) { sObjects.Add(go); }

		internal static void RegisterComponent(Component c)
		{
			if (c is MonoBehaviour b) sBehaviours.Add(b);
			else if (c is Collider col) sColliders.Add(col);
			else if (c is Rigidbody rb) sBodies.Add(rb);
		}

		internal static bool Live(MonoBehaviour b)
		{
			return !b.pDestroyed && b.pAwoken && b.enabled && !b.gameObject.pAsset && b.gameObject.activeInHierarchy;
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in sBehaviours.ToArray())
				if (b.pStarted && Live(b)) Messages.Call(b, message);
		}

		static void RunStarts()
		{
			for (int round = 0; round < 100; round++)
			{
				MonoBehaviour[] pending = sBehaviours.Where(b => !b.pStarted && Live(b)).ToArray();
				if (pending.Length == 0) return;
				foreach (MonoBehaviour b in pending)
				{
					if (b.pStarted || !Live(b)) continue;
					b.pStarted = true;
					Messages.Call(b, "Start");
				}
			}
		}

		// ---- lifecycle ----

		internal static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject>();
			void Walk(GameObject g) { list.Add(g); foreach (Transform c in g.transform.pChildren.ToArray()) Walk(c.gameObject); }
			Walk(go);
			return list;
		}

		internal static void Awaken(MonoBehaviour b)
		{
			if (b.pDestroyed) return;
			if (!b.pAwoken) { b.pAwoken = true; Messages.Call(b, "Awake"); }
			if (b.enabled && !b.pLiveEnabled && !b.pDestroyed && b.gameObject.activeInHierarchy)
			{
				b.pLiveEnabled = true;
				Messages.Call(b, "OnEnable");
			}
		}

		static void Activated(GameObject go)
		{
			if (go.pAsset || go.pDestroyed) return;
			foreach (MonoBehaviour b in go.pComponents.OfType<MonoBehaviour>().ToArray())
				if (go.activeInHierarchy) Awaken(b);
		}

		static void Deactivated(GameObject go)
		{
			if (go.pAsset) return;
			foreach (MonoBehaviour b in go.pComponents.OfType<MonoBehaviour>().ToArray())
			{
				if (b.pLiveEnabled) { b.pLiveEnabled = false; Messages.Call(b, "OnDisable"); }
				StopCoroutines(b);
			}
		}

		// Awake/OnEnable for the active parts of a freshly built hierarchy (Instantiate).
		internal static void Activate(GameObject root)
		{
			foreach (GameObject go in Subtree(root)) if (go.activeInHierarchy) Activated(go);
		}

		internal static void ActivationChanged(GameObject root, List<bool> before)
		{
			List<GameObject> all = Subtree(root);
			for (int i = 0; i < all.Count && i < before.Count; i++)
			{
				bool now = all[i].activeInHierarchy;
				if (!before[i] && now) Activated(all[i]);
				else if (before[i] && !now) Deactivated(all[i]);
			}
		}

		// ---- destroy ----

		internal static void DestroyLater(Object o, float t) { sDestroys.Add(new KeyValuePair<Object, double>(o, Time.sTime + t)); }

		static void RunDestroys()
		{
			var due = sDestroys.Where(d => d.Value <= Time.sTime + 1e-6).ToList();
			if (due.Count == 0) return;
			sDestroys.RemoveAll(d => d.Value <= Time.sTime + 1e-6);
			foreach (var d in due) DestroyNow(d.Key, true);
			Compact();
		}

		internal static void DestroyNow(Object o, bool messages)
		{
			if (o.pDestroyed || o is Transform) return;
			if (o is GameObject go)
			{
				List<GameObject> all = Subtree(go);
				if (messages && !go.pAsset)
				{
					foreach (GameObject g in all) Deactivated(g);
					foreach (GameObject g in all)
						foreach (MonoBehaviour b in g.pComponents.OfType<MonoBehaviour>().ToArray())
							if (b.pAwoken && !b.pDestroyed) Messages.Call(b, "OnDestroy");
				}
				foreach (GameObject g in all)
				{
					foreach (Component c in g.pComponents) Forget(c);
					g.pDestroyed = true;
				}
				Transform t = go.transform;
				if (t.pParent != null) t.pParent.pChildren.Remove(t);
			}
			else if (o is Component c)
			{
				if (messages && c is MonoBehaviour b && !c.gameObject.pAsset)
				{
					if (b.pLiveEnabled) { b.pLiveEnabled = false; Messages.Call(b, "OnDisable"); }
					if (b.pAwoken) Messages.Call(b, "OnDestroy");
				}
				Forget(c);
				c.gameObject.pComponents.Remove(c);
			}
			else o.pDestroyed = true;
		}

		static void Forget(Component c)
		{
			c.pDestroyed = true;
			if (c is MonoBehaviour b)
			{
				StopCoroutines(b);
				sInvokes.RemoveAll(i => i.b == b);
			}
		}

		static void Compact()
		{
			sObjects.RemoveAll(g => g.pDestroyed);
			sBehaviours.RemoveAll(b => b.pDestroyed);
			sColliders.RemoveAll(c => c.pDestroyed);
			sBodies.RemoveAll(r => r.pDestroyed);
		}

		// ---- levels ----

		// at the end of the frame, or at once outside a frame; one asked for while a scene is built follows it
		internal static void LoadLevel(string name)
		{
			sPendingLevel = name;
			if (!sInFrame && !sLoadingLevel) RunPendingLevel();
		}

		static void RunPendingLevel()
		{
			while (sPendingLevel != null)
			{
				string name = sPendingLevel;
				sPendingLevel = null;
				sLoadingLevel = true;
				try
				{
					foreach (GameObject go in Roots())
						if (!go.pPersistent) DestroyNow(go, true);
					Compact();
					SceneBuilder?.Invoke(name);
				}
				finally { sLoadingLevel = false; }
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour b, string name, float time)
		{
			sInvokes.Add(new Invocation { b = b, name = name, time = Time.sTime + time });
		}

		internal static void CancelInvokes(MonoBehaviour b, string name)
		{
			sInvokes.RemoveAll(i => i.b == (object)b && (name == null || i.name == name));
		}

		static void RunInvokes()
		{
			var due = sInvokes.Where(i => i.time <= Time.sTime + 1e-6).OrderBy(i => i.time).ToList();
			foreach (Invocation inv in due)
			{
				if (!sInvokes.Contains(inv)) continue;
				sInvokes.Remove(inv);
				if (inv.b.pDestroyed) continue;
				if (!Messages.Call(inv.b, inv.name))
					Print("Error: Trying to Invoke method: " + inv.b.GetType().Name + "." + inv.name + " couldn't be called.");
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			var co = new Coroutine { pOwner = b, pRoutine = routine };
			if (b.pDestroyed || !b.gameObject.activeInHierarchy)
			{
				Print("Error: Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
				co.pDone = true;
				return co;
			}
			Advance(co);
			if (!co.pDone) sCoroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine co in sCoroutines) if (co.pOwner == (object)b) co.pDone = true;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.pRoutine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { co.pDone = true; return; }
			object y = co.pRoutine.Current;
			// Any yielded value other than WaitForSeconds, a Coroutine or an IEnumerator resumes
			// on the next frame. That includes WaitForEndOfFrame, which Unity resumes at the end
			// of the same frame.
			co.pResumeFrame = Time.sFrameCount + 1;
			co.pResumeTime = 0;
			co.pWaitFor = null;
			if (y is WaitForSeconds w) co.pResumeTime = Time.sTime + w.pSeconds;
			else if (y is Coroutine c) co.pWaitFor = c;
			else if (y is IEnumerator e) co.pWaitFor = StartCoroutine(co.pOwner, e);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.pDone) continue;
				if (co.pOwner.pDestroyed) { co.pDone = true; continue; }
				if (Time.sFrameCount < co.pResumeFrame || Time.sTime + 1e-6 < co.pResumeTime) continue;
				if (co.pWaitFor is Coroutine w && !w.pDone) continue;
				Advance(co);
			}
			sCoroutines.RemoveAll(c => c.pDone);
		}
	}
}
