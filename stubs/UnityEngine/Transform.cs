// Stand-in for Unity's Transform: local position/rotation/scale under a parent, with real parent/child maths (world values are computed through the parents).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stores each transform's local position, rotation and scale together with its parent and an
	/// ordered list of children. World values are computed by walking up the parents. SetParent
	/// keeps the world pose when asked to, and then passes any change in active state to
	/// GameObject.Activate or Deactivate.
	/// </summary>
	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentField == null ? localPos : parentField.TransformPoint(localPos); }
			set { localPos = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentField == null ? localRot : parentField.rotation * localRot; }
			set { localRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}
		// Product of the scales up the chain (rotation of the parents left out, as a plain approximation).
		public Vector3 lossyScale { get { return parentField == null ? localScl : Vector3.Scale(parentField.lossyScale, localScl); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localRot * Vector3.Scale(localScl, p) + localPos;
			return parentField == null ? inParent : parentField.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentField != null) p = parentField.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentField) return;
			for (Transform t = p; t != null; t = t.parentField) if (t == this) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			if (parentField != null) parentField.children.Remove(this);
			parentField = null;
			if (p != null) AttachTo(p);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scl.x, parentScale.x), Div(scl.y, parentScale.y), Div(scl.z, parentScale.z));
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (!wasActive && nowActive) GameObject.Activate(gameObject);
			else if (wasActive && !nowActive) GameObject.Deactivate(gameObject);
		}

		internal void AttachTo(Transform p) { parentField = p; p.children.Add(this); }
		internal void DetachFromParent() { if (parentField != null) parentField.children.Remove(this); parentField = null; }

		public void SetAsLastSibling()
		{
			// On a transform with no parent this returns and changes nothing. In Unity, a root
			// object is moved to the end of the scene's root order.
			if (parentField == null) return;
			parentField.children.Remove(this);
			parentField.children.Add(this);
		}

		public void LookAt(Transform target)
		{
			Vector3 dir = target.position - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
		}

		// Euler angles in degrees, about the local axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal virtual void CopyLocalTo(Transform t)
		{
			t.localPos = localPos; t.localRot = localRot; t.localScl = localScl;
		}

		// AddComponent<RectTransform>() puts a RectTransform in this one's place.
		internal void ReplaceWith(Transform t)
		{
			t.gameObject = gameObject;
			CopyLocalTo(t);
			if (parentField != null)
			{
				int i = parentField.children.IndexOf(this);
				parentField.children[i] = t;
				t.parentField = parentField;
			}
			foreach (Transform c in children) { c.parentField = t; t.children.Add(c); }
			children.Clear();
			parentField = null;
			destroyed = true;
		}
	}
}
