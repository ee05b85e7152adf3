// Stand-in for the game engine's components: Component, Behaviour and MonoBehaviour (lifecycle
// flags and coroutines), and the coroutine yields WaitForSeconds and Coroutine.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;

		internal void Bind (GameObject go)
		{
			owner = go;
		}

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		internal override bool IsGone { get { return destroyed || owner == null || owner.destroyed; } }

		public T GetComponent<T> ()
		{
			return owner.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return owner.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> ()
		{
			return owner.GetComponentsInChildren<T> ();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		internal bool Runs { get { return isEnabled && !IsGone && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine at once up to its first yield; the player loop resumes it each frame
		/// while this behaviour's object is active.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var coroutine = new Coroutine (this, routine);
			Player.coroutines.Add (coroutine);
			coroutine.Step (0);
			return coroutine;
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		float waitLeft;
		WWW waitFor;
		internal bool done;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Stopped { get { return done || owner.IsGone; } }

		/// <summary>
		/// Only the object's active state counts here, so a coroutine pauses while its object is
		/// inactive and resumes afterwards, whereas Unity stops an object's coroutines for good
		/// when it is deactivated.
		/// </summary>
		internal bool Runs { get { return owner.gameObject.activeInHierarchy; } }

		internal void Step (float deltaTime)
		{
			if (Stopped || !Runs)
				return;
			waitLeft -= deltaTime;
			if (waitLeft > 0 || (waitFor != null && !waitFor.isDone))
				return;
			waitFor = null;
			if (!Player.Call (owner, () => routine.MoveNext ())) {
				done = true;
				return;
			}
			// Yielding a Coroutine does not wait for it here, and the routine resumes on the next
			// frame, unlike Unity.
			if (routine.Current is WaitForSeconds w)
				waitLeft = w.seconds;
			waitFor = routine.Current as WWW;
		}
	}
}
