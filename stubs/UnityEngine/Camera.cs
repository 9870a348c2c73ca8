// Stand-in for Unity's Camera: a perspective camera (vertical fieldOfView, aspect from Screen) projecting through its transform; Camera.main is the first active camera tagged "MainCamera".
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The last one found is kept while it stays the main camera: the lookup runs many times a frame.
		static Camera found;
		public static Camera main
		{
			get
			{
				if (found != null && found.isActiveAndEnabled && found.tag == "MainCamera") return found;
				foreach (Camera c in Host.Live<Camera>()) if (c.isActiveAndEnabled && c.tag == "MainCamera") return found = c;
				return null;
			}
		}

		// Viewport (0..1, 0..1, distance in front of the camera) to world.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			var local = new Vector3((2f * v.x - 1f) * tan * aspect * v.z, (2f * v.y - 1f) * tan * v.z, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (local.z == 0f) return new Vector3(0.5f, 0.5f, 0f);
			return new Vector3(local.x / (local.z * tan * aspect) * 0.5f + 0.5f, local.y / (local.z * tan) * 0.5f + 0.5f, local.z);
		}
	}
}
