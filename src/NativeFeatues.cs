using UnityEngine;

/// <summary>
/// The app's own Java helper on Android, which shows the toasts.
/// </summary>
public class NativeFeatues
{
	public static AndroidJavaClass nativeJavaClass = new AndroidJavaClass ("com.example.connectgame.NativeFeatures");
}
