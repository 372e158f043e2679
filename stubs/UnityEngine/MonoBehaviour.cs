// Stands in for the Unity engine: MonoBehaviour, messages called by name, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class WaitForSeconds
	{
		internal float pSeconds;
		public WaitForSeconds(float seconds) { pSeconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour pOwner;
		internal IEnumerator pRoutine;
		internal object pWaitFor;
		internal double pResumeTime;
		internal int pResumeFrame;
		internal bool pDone;
	}

	// The message methods (Awake, Start, Update, ...) are deliberately not declared here: they are found by name.
	public class MonoBehaviour : Behaviour
	{
		internal bool pAwoken, pStarted, pLiveEnabled;

		internal override void ResetClone() { pAwoken = pStarted = pLiveEnabled = false; }

		internal override void EnabledChanged()
		{
			if (!pAwoken || pDestroyed || !gameObject.activeInHierarchy) return;
			if (enabled && !pLiveEnabled) { pLiveEnabled = true; Messages.Call(this, "OnEnable"); }
			else if (!enabled && pLiveEnabled) { pLiveEnabled = false; Messages.Call(this, "OnDisable"); }
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

		/// <summary>
		/// Only the IEnumerator form exists here, while Unity's StartCoroutine also takes a method
		/// name.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> sCache = new Dictionary<(Type, string), MethodInfo[]>();

		// Every method of that name from the class up to (not including) MonoBehaviour, any access level;
		// a base method hidden by one of the same signature further down is left out.
		internal static MethodInfo[] Find(Type type, string name)
		{
			if (sCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters().Select(p => p.ParameterType).ToArray();
					if (ps.Length > 1) continue;
					if (list.Any(o => o.GetParameters().Select(p => p.ParameterType).SequenceEqual(ps))) continue;
					list.Add(m);
				}
			}
			found = list.ToArray();
			sCache[(type, name)] = found;
			return found;
		}

		// The overload whose parameter fits the argument; with no argument the parameterless one first.
		internal static MethodInfo Pick(MethodInfo[] methods, object arg, bool hasArg)
		{
			MethodInfo none = null, fits = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { none = none ?? m; continue; }
				Type pt = ps[0].ParameterType;
				if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg)) fits = fits ?? m;
			}
			if (!hasArg) return none ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1);
			return fits ?? none;
		}

		internal static bool Call(MonoBehaviour b, string name) { return Call(b, name, null, false); }

		internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			MethodInfo m = Pick(Find(b.GetType(), name), arg, hasArg);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { hasArg ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) { Engine.Report(e.InnerException ?? e); return true; }
			if (result is IEnumerator routine) b.StartCoroutine(routine);
			return true;
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour b in go.pComponents.OfType<MonoBehaviour>().ToArray())
					if (!b.pDestroyed) received |= Call(b, name, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
