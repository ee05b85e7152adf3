// Stand-in for the game engine's GameObject: a named node of the scene tree holding components.
// Find sees only active objects of the loaded scene; a prefab is outside the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; internal set; } = true;
		internal bool prefab;
		internal bool keep;
		readonly Transform ownTransform;

		public GameObject (string name) : this (name, false)
		{
		}

		internal GameObject (string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			ownTransform = new Transform ();
			ownTransform.Bind (this);
			components.Add (ownTransform);
			if (!prefab)
				Player.roots.Add (this);
		}

		public Transform transform { get { return ownTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get {
				if (destroyed)
					return false;
				for (Transform t = ownTransform; t != null; t = t.parent) {
					if (!t.gameObject.activeSelf)
						return false;
					if (t.parent == null)
						return !t.gameObject.prefab;
				}
				return true;
			}
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity.
		/// </summary>
		public void SetActive (bool value)
		{
			activeSelf = value;
			if (value)
				Player.AwakePending ();
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type)
		{
			var component = (Component)Activator.CreateInstance (type);
			component.Bind (this);
			components.Add (component);
			if (component is Behaviour b) {
				Player.behaviours.Add (b);
				if (Player.suspendAwake == 0 && activeInHierarchy)
					Player.Awake (b);
			}
			return component;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			return default(T);
		}

		public T[] GetComponents<T> ()
		{
			var found = new List<T> ();
			foreach (Component c in components)
				if (c is T t)
					found.Add (t);
			return found.ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all [0] : default(T);
		}

		/// <summary>Self first, then the active children in order, depth first.</summary>
		public T[] GetComponentsInChildren<T> ()
		{
			var found = new List<T> ();
			Collect (this, found);
			return found.ToArray ();
		}

		static void Collect<T> (GameObject go, List<T> found)
		{
			foreach (Component c in go.components)
				if (c is T t)
					found.Add (t);
			foreach (Transform child in go.ownTransform.children)
				if (child.gameObject.activeSelf)
					Collect (child.gameObject, found);
		}

		public static GameObject Find (string name)
		{
			for (int i = 0; i < Player.roots.Count; i++) {
				GameObject found = FindActive (Player.roots [i], name);
				if (found != null)
					return found;
			}
			return null;
		}

		static GameObject FindActive (GameObject go, string name)
		{
			if (!go.activeSelf)
				return null;
			// Compares the whole name, whereas Unity's Find also takes a slash-separated path,
			// which never matches here.
			if (go.name == name)
				return go;
			foreach (Transform child in go.ownTransform.children) {
				GameObject found = FindActive (child.gameObject, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// When reached from Destroy, this removes the tree at once, whereas Unity delays
		/// destruction until the end of the frame.
		/// </summary>
		internal void DestroyTree ()
		{
			if (destroyed)
				return;
			foreach (Transform child in ownTransform.children.ToArray ())
				child.gameObject.DestroyTree ();
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			ownTransform.Detach ();
			Player.roots.Remove (this);
		}
	}
}
