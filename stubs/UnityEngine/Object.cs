// Stand-in for the game engine's base object (UnityEngine.Object): names, copies of prefabs,
// destruction, objects kept across scene loads. A destroyed object equals null and tests false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal virtual bool IsGone { get { return destroyed; } }

		public static bool operator == (Object a, Object b)
		{
			bool aGone = ReferenceEquals (a, null) || a.IsGone;
			bool bGone = ReferenceEquals (b, null) || b.IsGone;
			if (aGone || bGone)
				return aGone && bGone;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return o != null;
		}

		public override bool Equals (object other)
		{
			return other is Object o ? this == o : other == null && IsGone;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name;
		}

		/// <summary>
		/// Copies a prefab's whole tree into the scene: every object, component and field. A
		/// reference that points inside the original points at its copy; other references stay.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			var source = (GameObject)original;
			var map = new Dictionary<Object, Object> ();
			Player.suspendAwake++;
			GameObject copy;
			try {
				copy = CopyTree (source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from && !(from is Transform))
						CopyFields (from, (Component)pair.Value, map);
			} finally {
				Player.suspendAwake--;
			}
			Player.AwakePending ();
			return copy;
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (source.name);
			copy.activeSelf = source.activeSelf;
			Transform t = copy.transform;
			if (parent != null)
				t.Attach (parent);
			t.localPosition = source.transform.localPosition;
			t.localScale = source.transform.localScale;
			t.localRotation = source.transform.localRotation;
			map [source] = copy;
			map [source.transform] = t;
			foreach (Component component in source.components) {
				if (component is Transform)
					continue;
				map [component] = copy.AddComponent (component.GetType ());
			}
			foreach (Transform child in source.transform.children)
				CopyTree (child.gameObject, t, map);
			return copy;
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType (); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = field.GetValue (from);
					if (TryCopy (value, map, out object copied))
						field.SetValue (to, copied);
				}
			}
			if (from is Behaviour b)
				((Behaviour)to).enabled = b.enabled;
		}

		/// <summary>
		/// Values the engine would serialise: plain values, engine objects (remapped), lists and
		/// arrays of them, and UI event delegates. Anything else keeps the copy's own initial value.
		/// </summary>
		static bool TryCopy (object value, Dictionary<Object, Object> map, out object copied)
		{
			copied = value;
			if (value == null || value is string || value.GetType ().IsValueType)
				return true;
			if (value is Object o) {
				copied = map.TryGetValue (o, out Object inside) ? inside : o;
				return true;
			}
			if (value is EventDelegate d) {
				copied = d.CopyFor (map);
				return true;
			}
			if (value is Array array) {
				Array result = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++)
					if (TryCopy (array.GetValue (i), map, out object item))
						result.SetValue (item, i);
				copied = result;
				return true;
			}
			if (value is IList list && value.GetType ().IsGenericType) {
				var result = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object element in list)
					if (TryCopy (element, map, out object item))
						result.Add (item);
				copied = result;
				return true;
			}
			return false;
		}

		/// <summary>The components of type T on the active objects of the scene, in scene order.</summary>
		public static T[] FindObjectsOfType<T> () where T : Component
		{
			var found = new List<T> ();
			foreach (GameObject go in Player.SceneObjects ())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t)
							found.Add (t);
			return found.ToArray ();
		}

		public static void Destroy (Object o)
		{
			if (o is GameObject go)
				go.DestroyTree ();
			else if (o is Component c && !c.destroyed) {
				c.gameObject.components.Remove (c);
				c.destroyed = true;
				Player.behaviours.Remove (c as Behaviour);
			}
		}

		public static void DontDestroyOnLoad (Object o)
		{
			((GameObject)o).transform.root.gameObject.keep = true;
		}
	}
}
