// Stands in for the Unity engine: Transform with a parent/child hierarchy and world/local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform pParent;
		internal List<Transform> pChildren = new List<Transform>();
		internal Vector3 pLocalPosition = Vector3.zero;
		internal Quaternion pLocalRotation = Quaternion.identity;
		internal Vector3 pLocalScale = Vector3.one;

		public Vector3 localPosition { get { return pLocalPosition; } set { pLocalPosition = value; } }
		public Quaternion localRotation { get { return pLocalRotation; } set { pLocalRotation = value; } }
		public Vector3 localScale { get { return pLocalScale; } set { pLocalScale = value; } }

		public Vector3 position
		{
			get { return pParent == null ? pLocalPosition : pParent.TransformPoint(pLocalPosition); }
			set { pLocalPosition = pParent == null ? value : pParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return pParent == null ? pLocalRotation : pParent.rotation * pLocalRotation; }
			set { pLocalRotation = pParent == null ? value : Quaternion.Inverse(pParent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// lossyScale here is the plain component-wise product of the chain's scales and ignores
		/// rotation, unlike Unity, which takes it from the world matrix, so there a rotated parent
		/// with uneven scale gives a different result.
		/// </summary>
		public Vector3 lossyScale { get { return pParent == null ? pLocalScale : Vector3.Scale(pParent.lossyScale, pLocalScale); } }

		public Transform parent
		{
			get { return pParent; }
			set
			{
				if (value == pParent) return;
				for (Transform t = value; t != null; t = t.pParent) if (t == this) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				var before = Engine.Subtree(gameObject).Select(g => g.activeInHierarchy).ToList();
				if (pParent != null) pParent.pChildren.Remove(this);
				pParent = value;
				if (value != null) value.pChildren.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				pLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				Engine.ActivationChanged(gameObject, before);
			}
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform root { get { Transform t = this; while (t.pParent != null) t = t.pParent; return t; } }
		public int childCount { get { return pChildren.Count; } }
		public Transform GetChild(int index) { return pChildren[index]; }
		public IEnumerator GetEnumerator() { return pChildren.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.pParent) if (t == p) return true; return false; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.pChildren)
					if (c.name == part && !c.pDestroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = pLocalPosition + pLocalRotation * Vector3.Scale(pLocalScale, p);
			return pParent == null ? q : pParent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = pParent == null ? p : pParent.InverseTransformPoint(p);
			q = Quaternion.Inverse(pLocalRotation) * (q - pLocalPosition);
			return new Vector3(Div(q.x, pLocalScale.x), Div(q.y, pLocalScale.y), Div(q.z, pLocalScale.z));
		}

		public void Rotate(Vector3 axis, float angle) { pLocalRotation = pLocalRotation * Quaternion.AngleAxis(angle, axis); }

		// Unity 4's old form: about an axis through the object's own position, in world space.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
		}
	}
}
