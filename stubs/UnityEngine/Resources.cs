// Stand-in for the game engine's Resources and TextAsset: files of the Resources folder beside
// the build, looked up by their path without the extension, as the engine does.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }

		public string text { get { return Encoding.UTF8.GetString (bytes); } }
	}

	public static class Resources
	{
		public static Object Load (string path)
		{
			string folder = Path.GetDirectoryName (Path.Combine (AppContext.BaseDirectory, "Resources", path));
			string name = Path.GetFileName (path);
			if (!Directory.Exists (folder))
				return null;
			foreach (string file in Directory.GetFiles (folder, name + ".*"))
				if (Path.GetFileNameWithoutExtension (file) == name)
					return new TextAsset { name = name, bytes = File.ReadAllBytes (file) };
			return null;
		}

		public static T Load<T> (string path) where T : Object
		{
			return Load (path) as T;
		}
	}
}
