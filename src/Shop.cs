using UnityEngine;

/// <summary>
/// The house shop scene. House0 is always owned, so the count of opened houses starts at 1 before
/// each house's Start adds the others it finds bought.
/// </summary>
public class Shop : MonoBehaviour {

	public const int HOUSE_PRICE = 100;
	public const int HOUS_COUNT = 9;

	public static Shop instance;
	public static int openedHousCount = 1;
	/// <summary>The scene the back button returns to: "main" or "game".</summary>
	public static string reffMenu = "main";

	public House[] houses;
	public Store store;

	void Awake () {
		instance = this;
		openedHousCount = 1;
	}

	void Start () {
		GameObject.Find ("MoneyLabel").GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("Money").ToString ();
	}

	public void OnBack () {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		Application.LoadLevel (reffMenu);
	}
}
