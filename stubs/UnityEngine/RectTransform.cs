// Stand-in for Unity's RectTransform: a Transform for UI with its rect values kept as plain stored values; anchoredPosition is localPosition's x and y.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchorMin, anchorMax, offsetMin, offsetMax;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

		internal override void CopyLocalTo(Transform t)
		{
			base.CopyLocalTo(t);
			if (t is RectTransform r)
			{
				r.sizeDelta = sizeDelta; r.anchorMin = anchorMin; r.anchorMax = anchorMax;
				r.offsetMin = offsetMin; r.offsetMax = offsetMax; r.pivot = pivot;
			}
		}
	}
}
