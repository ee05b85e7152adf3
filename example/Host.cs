// The start's part of the phone: it launches the game as the phone does, and turns commands into
// touches, waiting and a look at the screen.
//   <object>[#n] <method> [argument]   calls the method on the component of that active object
//                                      that has it (#n: the n-th object of that name)
//   wait <seconds>                     lets that much time pass
//   show                               prints the scene, the labels on screen and the board,
//                                      each tile as sprite:angle
// After each command, frames run until no tween, coroutine or scene load has been pending for a
// moment (at most MaxSeconds of game time).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	public const float MaxSeconds = 10f;

	/// <summary>
	/// The phone's language stays this machine's (LANG); dates and numbers are written and read in
	/// the invariant culture, whatever the language, so saved data reads the same in every one.
	/// </summary>
	public static void Launch ()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register ();
		Application.LoadLevel ("main");
		Settle ();
	}

	/// <summary>Runs one command; returns what it prints.</summary>
	public static string Do (string command)
	{
		string[] words = command.Trim ().Split ((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return string.Empty;
		if (words [0] == "show")
			return Show ();
		if (words [0] == "wait" && words.Length == 2) {
			Run (float.Parse (words [1], CultureInfo.InvariantCulture));
			return string.Empty;
		}
		if (words.Length < 2)
			return "usage: <object>[#n] <method> [argument] | wait <seconds> | show\n";
		string reply = Call (words [0], words [1], words.Length > 2 ? words [2] : null);
		Settle ();
		return reply;
	}

	static string Call (string target, string methodName, string argument)
	{
		string[] parts = target.Split ('#');
		int n = parts.Length > 1 ? int.Parse (parts [1]) : 1;
		GameObject go = UnityEngine.Object.FindObjectsOfType<Transform> ().Select (t => t.gameObject).Where (g => g.name == parts [0]).Skip (n - 1).FirstOrDefault ();
		if (go == null)
			return "no active object " + target + "\n";
		BoxCollider touch = go.GetComponent<BoxCollider> ();
		if ((touch != null && !touch.enabled) || UnderFog (go))
			return target + " takes no touch now\n";
		foreach (Component c in go.GetComponents<Component> ()) {
			MethodInfo method = c.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault (m => m.Name == methodName && m.GetParameters ().Length == (argument == null ? 0 : 1));
			if (method == null)
				continue;
			object[] args;
			try {
				args = argument == null ? null : new[] { Convert.ChangeType (argument, method.GetParameters () [0].ParameterType, CultureInfo.InvariantCulture) };
			} catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) {
				return methodName + " takes a " + method.GetParameters () [0].ParameterType.Name + ", not " + argument + "\n";
			}
			Player.Call (c, () => method.Invoke (c, args));
			return string.Empty;
		}
		return target + " has no " + methodName + "\n";
	}

	/// <summary>A board cell under the game's fog, which takes its touches, unless the tutorial lifts it onto TutPanel.</summary>
	static bool UnderFog (GameObject go)
	{
		GameObject game = GameObject.Find ("Game");
		return go.GetComponent<Cell> () != null && game != null && game.GetComponent<Game> ().FogPanel.activeInHierarchy && go.transform.parent.name != "TutPanel";
	}

	static void Run (float seconds)
	{
		for (float t = 0; t < seconds; t += Player.FrameTime)
			Player.Frame ();
		Settle ();
	}

	/// <summary>Frames run until nothing has been pending for a moment, as time goes on between touches.</summary>
	static void Settle ()
	{
		float idle = 0;
		for (float t = 0; idle < 0.25f && t < MaxSeconds; t += Player.FrameTime) {
			Player.Frame ();
			idle = Player.Busy ? 0 : idle + Player.FrameTime;
		}
	}

	public static string Show ()
	{
		var screen = new StringBuilder ("scene: " + Application.loadedLevelName + "\n");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel> ())
			if (label.text != string.Empty && OnScreen (label))
				screen.Append (label.name + ": " + label.text + "\n");
		if (Application.loadedLevelName == "game")
			for (int i = 1; i <= Game.Size; i++)
				screen.Append (string.Join (" ", Enumerable.Range (1, Game.Size).Select (j => Tile (GameObject.Find (i + "" + j)))) + "\n");
		return screen.ToString ();
	}

	static bool OnScreen (UIWidget w)
	{
		Vector3 at = w.transform.position, scale = w.transform.lossyScale;
		return w.enabled && w.alpha > 0 && scale.x != 0 && scale.y != 0 && Math.Abs (at.x) <= 400 && Math.Abs (at.y) <= 700;
	}

	/// <summary>A tile's sprite and angle: "." for an empty cell, "?" for a hidden one.</summary>
	static string Tile (GameObject go)
	{
		if (go == null)
			return ".";
		Cell cell = go.GetComponent<Cell> ();
		if (cell.crossEl.activeSelf)
			return Hidden (cell.cross1) + "+" + Hidden (cell.cross2) + ":" + cell.sprite.transform.eulerAngles.z;
		// Houses and stations turn their four outs, not their sprite.
		if (new[] { cell.out1, cell.out2, cell.out3, cell.out4 }.Any (o => o.GetComponent<UISprite> ().enabled))
			return cell.sprite.spriteName + ":" + cell.out1.transform.eulerAngles.z;
		if (!cell.sprite.enabled)
			return ".";
		return cell.sprite.alpha == 0 ? "?" : cell.sprite.spriteName + ":" + cell.sprite.transform.eulerAngles.z;
	}

	static string Hidden (GameObject half)
	{
		UISprite sprite = half.GetComponent<UISprite> ();
		return sprite.alpha == 0 ? "?" : sprite.spriteName;
	}
}
