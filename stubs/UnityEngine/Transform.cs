// Stand-in for the game engine's Transform: the scene tree, and each object's position, scale and
// rotation, local and in the scene. Rotation is about the z axis only, as on a flat 2-D screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; }

		/// <summary>Setting the parent keeps the object where it is in the scene.</summary>
		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public void SetParent (Transform value, bool worldPositionStays)
		{
			Vector3 place = position, scale = lossyScale;
			Quaternion turn = rotation;
			Detach ();
			if (value == null)
				Player.roots.Add (gameObject);
			else
				Attach (value);
			if (worldPositionStays) {
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				Vector3 parentPosition = value == null ? Vector3.zero : value.position;
				localPosition = Divide (place - parentPosition, parentScale, localPosition);
				localScale = Divide (scale, parentScale, localScale);
				rotation = turn;
			}
			Player.AwakePending ();
		}

		static Vector3 Divide (Vector3 a, Vector3 b, Vector3 keep)
		{
			return new Vector3 (b.x == 0 ? keep.x : a.x / b.x, b.y == 0 ? keep.y : a.y / b.y, b.z == 0 ? keep.z : a.z / b.z);
		}

		internal void Attach (Transform value)
		{
			Player.roots.Remove (gameObject);
			parentTransform = value;
			value.children.Add (this);
		}

		internal void Detach ()
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			else
				Player.roots.Remove (gameObject);
			parentTransform = null;
		}

		public Vector3 lossyScale {
			get {
				Vector3 s = localScale;
				return parentTransform == null ? s : Vector3.Scale (parentTransform.lossyScale, s);
			}
		}

		/// <summary>
		/// The parent's rotation is not applied here, unlike Unity, where a turned parent turns its
		/// children's positions. In this stub a child's scene position is its parent's position
		/// plus the local position scaled by the parent's lossy scale.
		/// </summary>
		public Vector3 position {
			get {
				return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale (parentTransform.lossyScale, localPosition);
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public void Rotate (Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.Euler (axis * angle);
		}
	}
}
