// Stand-in for the game engine's player loop and scene manager. The host registers one builder
// per scene (the engine would read scene files), then runs frames: the answers the services gave
// during the last frame, Start for behaviours that have not started, FixedUpdate, Update,
// coroutines, and a requested scene load at the end of the frame.
// An exception thrown by a script is printed and kept in Errors, and the frame goes on, as the
// engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal static List<GameObject> roots = new List<GameObject> ();
		internal static List<Behaviour> behaviours = new List<Behaviour> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Action> answers = new List<Action> ();
		internal static int suspendAwake;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		static string pendingScene;

		/// <summary>Exceptions the scripts threw, as the engine's log shows them.</summary>
		public static List<Exception> Errors = new List<Exception> ();

		/// <summary>Game time of one frame, in seconds.</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>An object outside the scene, as a prefab asset is: Find does not see it and its scripts do not run.</summary>
		public static GameObject Prefab (string name)
		{
			return new GameObject (name, true);
		}

		public static void AddScene (string name, Action build)
		{
			scenes [name] = build;
		}

		internal static bool RequestLoad (string name)
		{
			if (!scenes.ContainsKey (name))
				return false;
			pendingScene = name;
			return true;
		}

		/// <summary>A service's answer, given to the scripts on the next frame, as one from the network comes.</summary>
		internal static void Answer (object script, Action answer)
		{
			answers.Add (() => Call (script, () => { answer (); return true; }));
		}

		/// <summary>True while a scene load, a service's answer, a Start, an active tween or a coroutine waits.</summary>
		public static bool Busy {
			get {
				if (pendingScene != null || answers.Count > 0)
					return true;
				foreach (Behaviour b in behaviours)
					if (b.Runs && (!b.started || b is UITweener))
						return true;
				foreach (Coroutine c in coroutines)
					if (!c.Stopped && c.Runs)
						return true;
				return false;
			}
		}

		public static void Frame ()
		{
			Time.deltaTime = FrameTime;
			Action[] answered = answers.ToArray ();
			answers.Clear ();
			foreach (Action answer in answered)
				answer ();
			bool startedAny;
			do {
				startedAny = false;
				foreach (Behaviour b in behaviours.ToArray ()) {
					if (b.awoken && !b.started && b.Runs) {
						b.started = true;
						startedAny = true;
						Send (b, "Start");
					}
				}
			} while (startedAny);
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (Behaviour b in behaviours.ToArray ())
					if (b.started && b.Runs)
						Send (b, message);
			foreach (Coroutine c in coroutines.ToArray ())
				c.Step (FrameTime);
			coroutines.RemoveAll (c => c.Stopped);
			if (pendingScene != null)
				Load ();
		}

		static void Load ()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject root in roots.ToArray ())
				if (!root.keep)
					root.DestroyTree ();
			behaviours.RemoveAll (b => b.IsGone);
			coroutines.RemoveAll (c => c.Stopped);
			Application.loadedLevelName = name;
			suspendAwake++;
			try {
				scenes [name] ();
			} finally {
				suspendAwake--;
			}
			AwakePending ();
		}

		/// <summary>Awake for every behaviour whose object is now active and that has not woken.</summary>
		internal static void AwakePending ()
		{
			if (suspendAwake > 0)
				return;
			for (int i = 0; i < behaviours.Count; i++) {
				Behaviour b = behaviours [i];
				if (!b.awoken && !b.IsGone && b.gameObject.activeInHierarchy)
					Awake (b);
			}
		}

		internal static void Awake (Behaviour b)
		{
			b.awoken = true;
			Send (b, "Awake");
		}

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			foreach (GameObject root in roots.ToArray ())
				foreach (GameObject go in Tree (root))
					yield return go;
		}

		static IEnumerable<GameObject> Tree (GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray ())
				foreach (GameObject inner in Tree (child.gameObject))
					yield return inner;
		}

		/// <summary>Calls a parameterless engine message (Awake, Start, Update...) if the script has one.</summary>
		internal static void Send (Behaviour b, string message)
		{
			MethodInfo method = Message (b.GetType (), message);
			if (method != null)
				Call (b, () => method.Invoke (b, null));
		}

		static MethodInfo Message (Type type, string name)
		{
			if (messages.TryGetValue ((type, name), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			messages [(type, name)] = found;
			return found;
		}

		/// <summary>Runs script code as the engine does: an exception is logged and swallowed.</summary>
		public static T Call<T> (object script, Func<T> code)
		{
			try {
				return code ();
			} catch (Exception e) {
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Errors.Add (e);
				Console.WriteLine (e.GetType ().Name + ": " + e.Message + " (in " + script.GetType ().Name + ")\n" + e.StackTrace);
				return default(T);
			}
		}
	}
}
