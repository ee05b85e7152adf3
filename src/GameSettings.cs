/// <summary>
/// The app's page in the store, put into the share texts.
/// </summary>
public class GameSettings
{
	public static string playStoreURL = "https://play.google.com/store/apps/details?id=com.example.connectgame";
}
