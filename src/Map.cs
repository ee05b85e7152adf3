/*
 * Runs the level-selection menu scene. On Start it fills the score, money and per-difficulty
 * progress labels from PlayerPrefs, reopens the pack panel that was last chosen, and shows or
 * removes ads. Each button handler either switches between the pack list and one pack's panel, or
 * stores a difficulty in Levels.Difficulty and loads the "levels" scene. The static panelName
 * carries state across scene loads: the pack buttons write it, Start reads it to pick the visible
 * panel, and OnBack clears it when leaving for the "main" scene.
 */
using UnityEngine;

public class Map : MonoBehaviour {

	public GameObject MainPanel;
	public GameObject LoadingPanel;
	public GameObject PackPanel;
	public GameObject ClassicPanel;
	public GameObject HardPanel;
	public GameObject InvisPanel;
	public GameObject GreedyPanel;
	public UILabel el;
	public UILabel nl;
	public UILabel hl;
	public UILabel ehl;
	public UILabel nhl;
	public UILabel hhl;
	public UILabel ei;
	public UILabel classicl;
	public UILabel hardl;
	public UILabel invisl;
	public UILabel ni;
	public UILabel eg;
	public UILabel greedyl;
	public UILabel hi;
	public UILabel classicPackage;
	public UILabel hardPackage;
	public UILabel invisPackage;
	public UILabel greedyPackage;


	/// <summary>
	/// Static, so it keeps its value while scenes are reloaded. An empty string means the pack list
	/// is shown. Otherwise it holds the name of the open pack panel.
	/// </summary>
	public static string panelName = string.Empty;
	/// <summary>
	/// These are the level totals for the three classic difficulties. They are the denominators of
	/// el, nl and hl, and their sum (125 + 125 + 125 = 375) is the denominator of the classic pack
	/// label.
	/// </summary>
	public static int EasyCount = 125, NormalCount = 125, HardCount = 125;
	public static Map instance;
	/// <summary>
	/// Set to whichever pack panel a pack button opened.
	/// </summary>
	public static GameObject currentPanel;
	
	void Start () {
		instance = this;
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install shows 0 score and 0
		// money.
		GameObject.Find ("ScoreLabel").GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("Score").ToString();
		GameObject.Find ("MoneyLabel").GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("Money").ToString();
		// Progress keys are the string form of a Difficulties value followed by "Done". For
		// example, 12 stored under the Easy key shows "12/125".
		el.text = PlayerPrefs.GetInt (Difficulties.Easy + "Done") + "/" + EasyCount;
		nl.text = PlayerPrefs.GetInt(Difficulties.Normal + "Done") + "/" + NormalCount;
		hl.text = PlayerPrefs.GetInt(Difficulties.Hard + "Done") + "/" + HardCount;
		ehl.text = PlayerPrefs.GetInt(Difficulties.EasyHard + "Done") + "/75";
		nhl.text = PlayerPrefs.GetInt(Difficulties.NormalHard + "Done") + "/75";
		hhl.text = PlayerPrefs.GetInt(Difficulties.VeryHard + "Done") + "/75";
		ei.text = PlayerPrefs.GetInt(Difficulties.EasyInvis + "Done") + "/75";
		ni.text = PlayerPrefs.GetInt(Difficulties.NormalInvis + "Done") + "/75";
		hi.text = PlayerPrefs.GetInt(Difficulties.HardInvis + "Done") + "/25";
		eg.text = PlayerPrefs.GetInt(Difficulties.EasyGreedy + "Done") + "/25";

		classicPackage.text = Localizations.Strings["classicPackage"];
		hardPackage.text = Localizations.Strings["hardPackage"];
		invisPackage.text = Localizations.Strings["invisPackage"];

		// The parentheses make the three done-counts add as integers before the text is joined.
		// For example, 10 + 20 + 5 gives "35/375".
		classicl.text = (PlayerPrefs.GetInt(Difficulties.Easy + "Done") 
		                 + PlayerPrefs.GetInt(Difficulties.Normal + "Done") 
		                 + PlayerPrefs.GetInt(Difficulties.Hard + "Done")) 
			+ "/" + (EasyCount + NormalCount + HardCount);
		// Without parentheses the expression still evaluates left to right, so the three ints are
		// summed before "/225" is appended. For example, 3, 4 and 5 give "12/225", not "345/225".
		hardl.text = PlayerPrefs.GetInt(Difficulties.EasyHard + "Done") 
			+ PlayerPrefs.GetInt(Difficulties.NormalHard + "Done")
				+ PlayerPrefs.GetInt(Difficulties.VeryHard + "Done") + "/225";
		invisl.text = PlayerPrefs.GetInt(Difficulties.EasyInvis + "Done") 
			+ PlayerPrefs.GetInt(Difficulties.NormalInvis + "Done")
				+ PlayerPrefs.GetInt(Difficulties.HardInvis + "Done") + "/175";
		greedyl.text = PlayerPrefs.GetInt(Difficulties.EasyGreedy + "Done") + "/25";


		// Each pack panel is active only when its GameObject name equals panelName. The pack list
		// is active only when panelName is empty, so returning from the levels scene reopens the
		// pack last chosen.
		ClassicPanel.SetActive(panelName == ClassicPanel.name);
		HardPanel.SetActive(panelName == HardPanel.name);
		InvisPanel.SetActive(panelName == InvisPanel.name);
		GreedyPanel.SetActive(panelName == GreedyPanel.name);
		PackPanel.SetActive(panelName == string.Empty);

		// The banner is shown only when ads are not removed and the "FirstAd" key exists.
		// Otherwise it is hidden and destroyed. Only the menu requests the banner, so the null
		// checks keep both branches from failing when none was created yet.
		if (!Game.NoAd && PlayerPrefs.HasKey("FirstAd")) {
			if (Admob.bannerView != null)
				Admob.bannerView.Show ();
			// Random.Next() is never negative, so the remainder is 0, 1 or 2. The interstitial
			// therefore appears on roughly one Start in three, and only when Game.admob exists.
			if ((new System.Random ()).Next () % 3 == 1 && Game.admob != null) {
				Game.admob.ShowInterstitial ();
			}
		} else if (Admob.bannerView != null){
			Admob.bannerView.Hide();
			Admob.bannerView.Destroy();
		}
	}

	void Update () {
	
	}

	#region BUTTONS

	/// <summary>
	/// Every difficulty button follows the same order: click sound, hide the menu, show the loading
	/// panel with localized text, set Levels.Difficulty, then request the "levels" scene. The
	/// handlers differ only in the difficulty they store.
	/// </summary>
	public void OnEasy() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		// The difficulty is stored in a static before the scene load is requested, because this
		// scene's objects do not persist into the next one.
		Levels.Difficulty = Difficulties.Easy;
		Application.LoadLevel ("levels");
	}
	
	public void OnNormal() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.Normal;
		Application.LoadLevel ("levels");
	}
	
	public void OnHard() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.Hard;
		Application.LoadLevel ("levels");
	}
	
	public void OnEasyHard() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.EasyHard;
		Application.LoadLevel ("levels");
	}
	
	public void OnNormalHard() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.NormalHard;
		Application.LoadLevel ("levels");
	}
	
	public void OnVeryHard() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.VeryHard;
		Application.LoadLevel ("levels");
	}
	
	public void OnEasyInvis() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.EasyInvis;
		Application.LoadLevel ("levels");
	}
	
	public void OnNormalInvis() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.NormalInvis;
		Application.LoadLevel ("levels");
	}
	
	public void OnHardInvis() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.HardInvis;
		Application.LoadLevel ("levels");
	}
	
	public void OnEasyGreedy() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Levels.Difficulty = Difficulties.EasyGreedy;
		Application.LoadLevel ("levels");
	}
	
	public void OnBack() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		// Back works in two steps. If a pack panel is open (the pack list is inactive), it returns
		// to the pack list without a scene load. Only from the pack list does it leave for the
		// "main" scene.
		if (!PackPanel.activeInHierarchy) {
			PackPanel.SetActive (true);
			ClassicPanel.SetActive (false);
			HardPanel.SetActive (false);
			InvisPanel.SetActive (false);
			GreedyPanel.SetActive (false);
		} else {
			// Cleared so the next visit to this scene starts on the pack list rather than on a
			// pack panel.
			panelName = string.Empty;
			MainPanel.SetActive (false);
			LoadingPanel.SetActive (true);
			GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
			Application.LoadLevel ("main");
		}
	}

	public void OnLederBoard() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_SCORE_ID"); 
	}

	/// <summary>
	/// Each pack button swaps the pack list for its panel and records that panel in panelName, so
	/// Start can restore it after the levels scene returns here.
	/// </summary>
	public void OnClassicPack() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		ClassicPanel.SetActive(true);
		PackPanel.SetActive(false);
		currentPanel = ClassicPanel;
		panelName = ClassicPanel.name;
	}

	public void OnHardPack() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		HardPanel.SetActive(true);
		PackPanel.SetActive(false);
		currentPanel = HardPanel;
		panelName = HardPanel.name;
	}

	public void OnInvisPack() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		InvisPanel.SetActive(true);
		PackPanel.SetActive(false);
		currentPanel = InvisPanel;
		panelName = InvisPanel.name;
	}

	public void OnGreedyPack() {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		GreedyPanel.SetActive(true);
		PackPanel.SetActive(false);
		currentPanel = GreedyPanel;
		panelName = GreedyPanel.name;
	}

	#endregion
}
