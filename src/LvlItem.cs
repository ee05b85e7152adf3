/*
 * Level button: Start hooks OnStartLvl to the trigger's release event and, if a score is saved
 * under Name, shows it. OnStartLvl plays a click, shows the loading panel, stores Name in
 * Game.LevelString, then loads the game scene.
 */
using UnityEngine;

public class LvlItem : MonoBehaviour {

	public string Name = string.Empty;
	public UILabel score;
	public GameObject scoreGO;

	void Start () {
		gameObject.GetComponent<UIEventTrigger> ().onRelease.Add (new EventDelegate (OnStartLvl));
		if (PlayerPrefs.HasKey (Name)) {
			score.text = PlayerPrefs.GetInt(Name).ToString();
		}
	}

	public void OnStartLvl () {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		Levels.instance.MainPanel.SetActive (false);
		Levels.instance.LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Game.LevelString = Name;
		Application.LoadLevel("game");
	}
}
