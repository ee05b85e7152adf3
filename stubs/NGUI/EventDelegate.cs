// Stand-in for the UI library's event wiring (NGUI): EventDelegate, a call to a method of a
// script, and UIEventTrigger, which runs its onPress or onRelease list when the screen is
// pressed or released over its object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback ();

	readonly Callback call;

	public EventDelegate (Callback call)
	{
		this.call = call;
	}

	public static EventDelegate Add (List<EventDelegate> list, Callback callback)
	{
		var d = new EventDelegate (callback);
		list.Add (d);
		return d;
	}

	public static void Execute (List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray ())
			Player.Call (d.call.Target ?? d, () => { d.call (); return true; });
	}

	/// <summary>In a copy of a prefab the call goes to the copy of its script.</summary>
	internal EventDelegate CopyFor (Dictionary<UnityEngine.Object, UnityEngine.Object> map)
	{
		if (call.Target is UnityEngine.Object target && map.TryGetValue (target, out UnityEngine.Object copy))
			return new EventDelegate ((Callback)Delegate.CreateDelegate (typeof(Callback), copy, call.Method));
		return new EventDelegate (call);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate> ();
	public List<EventDelegate> onRelease = new List<EventDelegate> ();

	/// <summary>Sent by the touch input when a finger goes down (true) or up (false) over this object.</summary>
	public void OnPress (bool isPressed)
	{
		EventDelegate.Execute (isPressed ? onPress : onRelease);
	}
}
