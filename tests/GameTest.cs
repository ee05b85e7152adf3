using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Globalization;
using UnityEngine;
using Xunit;

// The scripts keep their state in statics, as on the phone: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install would: no saved data, the statics of the scripts and of
/// the stand-ins as at start-up, the console captured, and web requests sent to a page served on
/// this machine. Launch starts "main" through the start's own scenes.
/// </summary>
public abstract class GameTest : IDisposable
{
	static Page page = new Page ();
	readonly StringWriter console = new StringWriter ();
	readonly TextWriter realConsole = Console.Out;
	readonly string dataPath = Path.Combine (Path.GetTempPath (), "gametest-" + Guid.NewGuid ());

	/// <summary>The statics of the scripts and the stand-ins as the app starts; a collection starts empty.</summary>
	static readonly (FieldInfo field, object value)[] startup = new[] { typeof(Game).Assembly, typeof(Player).Assembly }
		.SelectMany (a => a.GetTypes ()).Where (t => !t.ContainsGenericParameters)
		.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where (f => !f.IsLiteral && !f.IsInitOnly).Select (f => (f, f.GetValue (null))).ToArray ();

	protected GameTest ()
	{
		foreach ((FieldInfo field, object value) in startup)
			field.SetValue (null, value is ICollection ? Activator.CreateInstance (value.GetType ()) : value);
		Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", dataPath);
		// The culture the start gives the scripts, so that dates a test saves read as theirs do.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		page.Body = "<html>no marker</html>";
		page.Requests = string.Empty;
		Console.SetOut (console);
	}

	public void Dispose ()
	{
		Console.SetOut (realConsole);
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		if (Directory.Exists (dataPath))
			Directory.Delete (dataPath, true);
		Assert.Empty (Player.Errors);
	}

	protected static Page Web { get { return page; } }

	/// <summary>Starts "main", and waits for the menu's internet check to end.</summary>
	protected void Launch ()
	{
		Host.Launch ();
		for (int i = 0; i < 500 && !Game.InternetChecked; i++)
			Thread.Sleep (10);
	}

	/// <summary>A player who has done the tutorial, at the menu.</summary>
	protected void LaunchPlayer ()
	{
		PlayerPrefs.SetInt ("Tut", 1);
		Launch ();
	}

	/// <summary>A new player's tutorial, up to the three taps that come before its hint.</summary>
	protected void StartTutorial ()
	{
		Launch ();
		Do ("Menu OnPlay");
		Do ("Game OnStep1");
		Tap (2, 2);
		Tap (0, 1);
		Tap (3, 4);
	}

	protected string Do (string command)
	{
		return Host.Do (command);
	}

	protected string Printed { get { return console.ToString (); } }

	protected static string Label (string name)
	{
		return GameObject.Find (name).GetComponent<UILabel> ().text;
	}

	protected static float Scale (string name)
	{
		return GameObject.Find (name).transform.localScale.x;
	}

	/// <summary>From the menu to level n of a pack, through the map and the level list.</summary>
	protected void OpenLevel (string pack, int n = 1)
	{
		Do ("Menu OnPlay");
		Do ("Map On" + pack);
		Do ("LvlItem(Clone)#" + n + " OnStartLvl");
	}

	protected void Tap (int row, int column)
	{
		Do (row + 1 + "" + (column + 1) + " OnMouseDown");
	}

	/// <summary>A hold on a tile, then the hint it opens.</summary>
	protected void Hint (int row, int column)
	{
		Do (row + 1 + "" + (column + 1) + " OnPress true");
		Do ("wait 1");
		Do ("Game OnUseTip");
	}

	/// <summary>Turns every tile, by taps alone, to its angle in the level file; returns the taps.</summary>
	protected int Solve ()
	{
		int taps = 0;
		for (int i = 0; i < Game.Size; i++)
			for (int j = 0; j < Game.Size; j++)
				while (!Game.complete && Game.GameField [i, j] != null && ((Game.GameField [i, j].Angle - Game.GameFieldAngles [i, j]) % 360 + 360) % 360 != 0) {
					Tap (i, j);
					taps++;
				}
		return taps;
	}

	/// <summary>
	/// A web page served on this machine. Every request of the game goes to it, as to a proxy:
	/// a plain request gets the body; a secure one is refused.
	/// </summary>
	protected class Page
	{
		public string Body = string.Empty;
		public string Requests = string.Empty;

		public Page ()
		{
			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			var proxy = new WebProxy ("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
#pragma warning disable SYSLIB0014
			WebRequest.DefaultWebProxy = proxy;
#pragma warning restore SYSLIB0014
			HttpClient.DefaultProxy = proxy;
			new Thread (() => {
				while (true)
					Answer (listener.AcceptTcpClient ());
			}) { IsBackground = true }.Start ();
		}

		void Answer (TcpClient client)
		{
			using (client) {
				NetworkStream stream = client.GetStream ();
				var head = new StringBuilder ();
				var buffer = new byte[4096];
				while (!head.ToString ().Contains ("\r\n\r\n")) {
					int n = stream.Read (buffer, 0, buffer.Length);
					if (n == 0)
						return;
					head.Append (Encoding.ASCII.GetString (buffer, 0, n));
				}
				string request = head.ToString ().Split ("\r\n") [0];
				lock (this)
					Requests += request + "\n";
				byte[] body = Encoding.UTF8.GetBytes (Body);
				string reply = request.StartsWith ("CONNECT") ? "HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\n\r\n"
					: "HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
				stream.Write (Encoding.ASCII.GetBytes (reply));
				if (!request.StartsWith ("CONNECT"))
					stream.Write (body);
			}
		}
	}
}
