// Stand-ins for the phone's parts that the engine reaches: sound output, touch colliders,
// textures, and the Java side of Android (AndroidJavaClass, AndroidJavaObject). Nothing here is
// heard or drawn: each use is printed, and no call makes up a result.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;

		public void Play ()
		{
			Console.WriteLine ("[audio] play " + (clip == null ? "nothing" : clip.name) + (mute ? " (muted)" : string.Empty));
		}

		public void PlayOneShot (AudioClip sound)
		{
			Console.WriteLine ("[audio] " + (sound == null ? "nothing" : sound.name) + (mute ? " (muted)" : string.Empty));
		}
	}

	/// <summary>A touch area: while disabled, the object takes no taps.</summary>
	public class BoxCollider : Behaviour
	{
	}

	public enum TextureFormat
	{
		RGB24
	}

	public class Texture2D : Object
	{
		readonly int width, height;

		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		public void Apply ()
		{
			Console.WriteLine ("[texture] " + width + "x" + height + " uploaded");
		}
	}

	public class AndroidJavaObject
	{
		protected readonly string javaName;

		protected AndroidJavaObject (string javaName, bool handle)
		{
			this.javaName = javaName;
		}

		public AndroidJavaObject (string className, params object[] args) : this (className, true)
		{
			Print ("new " + className, args);
		}

		protected static void Print (string call, object[] args)
		{
			Console.WriteLine ("[java] " + call + "(" + string.Join (", ", args.Select (a => a == null ? "null" : a.ToString ())) + ")");
		}

		/// <summary>A Java object comes back as a handle to it; a plain value cannot be known here and comes back empty.</summary>
		protected T Result<T> (string call)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject (call, true) : default(T);
		}

		public void Call (string method, params object[] args)
		{
			Print (javaName + "." + method, args);
		}

		public T Call<T> (string method, params object[] args)
		{
			Print (javaName + "." + method, args);
			return Result<T> (javaName + "." + method);
		}

		public T GetStatic<T> (string field)
		{
			Print (javaName + "." + field + " read", new object[0]);
			return Result<T> (javaName + "." + field);
		}

		public void CallStatic (string method, params object[] args)
		{
			Print (javaName + "." + method, args);
		}

		public T CallStatic<T> (string method, params object[] args)
		{
			Print (javaName + "." + method, args);
			return Result<T> (javaName + "." + method);
		}

		public override string ToString ()
		{
			return javaName;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className, true)
		{
		}
	}
}
