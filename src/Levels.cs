/*
 * Builds the level-select screen for the static Difficulty. Start derives the starting page from
 * the saved count of finished levels and fills up to five grids with one item per level file found
 * in Resources. It then calls SetLevels, SetPageNav and PosGrids to label the mode, show the
 * arrows and place the "Grids" container. Pages sit 500 units apart, and OnNext and OnPrev slide
 * that container with its TweenPosition.
 */
using UnityEngine;
using System;
using GooglePlayGames;

public class Levels : MonoBehaviour
{
	public static Difficulties Difficulty = Difficulties.Easy;
	
	public GameObject LvlItemPrefab;
	
	//Grids
	public GameObject Grid1;
	public GameObject Grid2;
	public GameObject Grid3;
	public GameObject Grid4;
	public GameObject PrevButton;
	public GameObject NextButton;
	public GameObject DiffLabel;
	
	public UISprite DiffSprite;
	
	public GameObject MainPanel;
	public GameObject LoadingPanel;
	public GameObject Grid5;
	//Current page
	public int page = 1;
	public static Levels instance;
	void Start () {
			instance = this;
			GameObject.Find ("ScoreLabel").GetComponent<UILabel> ().text = 
				PlayerPrefs.GetInt ("Score").ToString ();
			GameObject.Find ("MoneyLabel").GetComponent<UILabel> ().text = 
				PlayerPrefs.GetInt ("Money").ToString ();
			// Every 25 finished levels moves the start one page right: 0 to 24 done gives page 1,
			// 30 gives page 2, and 125 gives 6 before capping.
			page = PlayerPrefs.GetInt (Difficulty.ToString () + "Done") / 25 + 1;
		// Easy, Normal and Hard have five pages and are capped at 5. The five modes listed next
		// have three pages and are capped at 3. EasyGreedy and HardInvis always use page 1.
		if (page >= 5 &&
			(Difficulty == Difficulties.Easy ||
			Difficulty == Difficulties.Normal ||
			Difficulty == Difficulties.Hard)) {
			page = 5;
		} else {
			if (page >= 3) {
				if (Difficulty == Difficulties.EasyInvis ||
					Difficulty == Difficulties.EasyHard ||
					Difficulty == Difficulties.NormalHard ||
					Difficulty == Difficulties.VeryHard ||
					Difficulty == Difficulties.NormalInvis) {
					page = 3;
				}
			}
		}

		if (Difficulty == Difficulties.EasyGreedy || Difficulty == Difficulties.HardInvis) {
			page = 1;
		}
		try{
			// Levels are indexed from zero: Grid3 gets 0 to 24, Grid4 25 to 49, Grid2 50 to 74,
			// Grid1 75 to 99 and Grid5 100 to 124, each only for modes with that many pages.
			LoadLevels (Grid3, Difficulty, 0, 25);
			if(Difficulty != Difficulties.EasyGreedy && Difficulty!=Difficulties.HardInvis)
				LoadLevels (Grid4, Difficulty, 25, 50);
			if ( Difficulty == Difficulties.Easy ||
					   Difficulty == Difficulties.Normal ||
					   Difficulty == Difficulties.Hard||
			           Difficulty == Difficulties.EasyInvis ||
					   Difficulty == Difficulties.EasyHard ||
					   Difficulty == Difficulties.NormalHard ||
					   Difficulty == Difficulties.VeryHard ||
					   Difficulty == Difficulties.NormalInvis)
				LoadLevels (Grid2, Difficulty, 50, 75);
			if ( Difficulty == Difficulties.Easy ||
				Difficulty == Difficulties.Normal ||
				Difficulty == Difficulties.Hard) {
				LoadLevels (Grid1, Difficulty, 75, 100);
				LoadLevels (Grid5, Difficulty, 100, 125);
			}

			//Set Current Levels
			SetLevels ();
			//Set Page Navigation Buttons
			SetPageNav ();
			//Position Grids
			PosGrids ();
		}catch(Exception e){
			// An exception while building the grids is shown in the "Error" label, and the ad
			// handling below still runs.
			GameObject.Find("Error").GetComponent<UILabel>().text = e.Message;
		}
			// The banner appears only when ads are on and the "FirstAd" key exists. The
			// interstitial then shows when a fresh random number leaves remainder 1 modulo 3,
			// about one entry in three.
			if (!Game.NoAd && PlayerPrefs.HasKey ("FirstAd")) {
				if(Admob.bannerView !=null)
					Admob.bannerView.Show ();
				if (new System.Random ().Next () % 3 == 1 && Game.admob != null)
					Game.admob.ShowInterstitial ();
			} else {
				if(Admob.bannerView !=null)
				{
					Admob.bannerView.Hide ();
					Admob.bannerView.Destroy();
				}
			}
	}
	void Update(){

	}
	/// <summary>
	/// Sets the size label and sprite for the current Difficulty; the result does not depend on
	/// page. Starred labels and sprite names ending in an underscore mark EasyHard, NormalHard and
	/// VeryHard, while the invisible and greedy modes reuse the plain size.
	/// </summary>
	public void SetLevels()
	{
		if (Difficulty == Difficulties.Easy) {
			DiffLabel.GetComponent<UILabel>().text = "5x5";
			DiffSprite.spriteName = "5х5";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
			Grid1.SetActive(true);
		} else if (Difficulty == Difficulties.Normal) {
			DiffLabel.GetComponent<UILabel>().text = "7x7";
			DiffSprite.spriteName = "7х7";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		} else if (Difficulty == Difficulties.Hard) {
			DiffLabel.GetComponent<UILabel>().text = "9x9";
			DiffSprite.spriteName = "9х9";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		}
		else if (Difficulty == Difficulties.EasyHard) {
			DiffLabel.GetComponent<UILabel>().text = "5x5*";
			DiffSprite.spriteName = "5х5_";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		}
		else if (Difficulty == Difficulties.NormalHard) {
			DiffLabel.GetComponent<UILabel>().text = "7x7*";
			DiffSprite.spriteName = "7х7_";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		}
		else if (Difficulty == Difficulties.VeryHard) {
			DiffLabel.GetComponent<UILabel>().text = "9x9*";
			DiffSprite.spriteName = "9х9_";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		}
		else if (Difficulty == Difficulties.EasyInvis) {
			DiffLabel.GetComponent<UILabel>().text = "5x5";
			DiffSprite.spriteName = "5х5";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		}
		else if (Difficulty == Difficulties.NormalInvis) {
			DiffLabel.GetComponent<UILabel>().text = "7x7";
			DiffSprite.spriteName = "7х7";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		}
		else if (Difficulty == Difficulties.HardInvis) {
			DiffLabel.GetComponent<UILabel>().text = "9x9";
			DiffSprite.spriteName = "9х9";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		}
		else if (Difficulty == Difficulties.EasyGreedy) {
			DiffLabel.GetComponent<UILabel>().text = "5x5";
			DiffSprite.spriteName = "5х5";
			DiffSprite.MakePixelPerfect();
			DiffSprite.transform.localScale = new Vector3(0.5f,0.5f);
		}
	}
	/// <summary>
	/// Shows the next arrow only where the mode has a page beyond the current one: one page for
	/// EasyGreedy and HardInvis, three for the other five non-basic modes, and five for Easy,
	/// Normal and Hard.
	/// </summary>
	public void SetPageNav()
	{
		if (page == 1) {
			PrevButton.SetActive(false);
			NextButton.SetActive(true);
			if(Difficulty ==Difficulties.EasyGreedy || Difficulty == Difficulties.HardInvis)
				NextButton.SetActive(false);
		} else if (page == 2) {
			PrevButton.SetActive(true);
			NextButton.SetActive(Difficulty == Difficulties.Easy ||
			                         Difficulty == Difficulties.Normal ||
			                         Difficulty == Difficulties.Hard||
					Difficulty == Difficulties.EasyInvis ||
					Difficulty == Difficulties.EasyHard ||
					Difficulty == Difficulties.NormalHard ||
					Difficulty == Difficulties.VeryHard ||
					Difficulty == Difficulties.NormalInvis);
		} 
		else if(page == 3){
			PrevButton.SetActive(true);
			NextButton.SetActive(Difficulty == Difficulties.Easy ||
			                     Difficulty == Difficulties.Normal ||
			                     Difficulty == Difficulties.Hard
			  );
		}else if(page == 4){
			PrevButton.SetActive(true);
			NextButton.SetActive(Difficulty == Difficulties.Easy ||
			                     Difficulty == Difficulties.Normal ||
			                     Difficulty == Difficulties.Hard
			                    );
		}
		else if(page == 5){
			PrevButton.SetActive(true);
			NextButton.SetActive(false);
		}
	}
	/// <summary>
	/// Places the container at x equal to minus 500 times page, so page 3 sits at -1500, and sets
	/// the tween start to match, except on page 1.
	/// </summary>
	public void PosGrids()
	{

		if (page == 5) {
			GameObject.Find ("Grids").transform.localPosition = new Vector3 (-2500, 166);
			GameObject.Find ("Grids").GetComponent<TweenPosition> ().from = new Vector3 (-2500, 166);
		} else if (page == 4) {
			GameObject.Find ("Grids").transform.localPosition = new Vector3 (-2000, 166);
			GameObject.Find ("Grids").GetComponent<TweenPosition> ().from = new Vector3 (-2000, 166);
		} else if (page == 3) {
			GameObject.Find ("Grids").transform.localPosition = new Vector3 (-1500, 166);
			GameObject.Find ("Grids").GetComponent<TweenPosition> ().from = new Vector3 (-1500, 166);
		} else if (page == 1) {
			GameObject.Find ("Grids").transform.localPosition = new Vector3 (-500, 166);
		} else if (page == 2) {
			GameObject.Find ("Grids").transform.localPosition = new Vector3 (-1000, 166);
			GameObject.Find ("Grids").GetComponent<TweenPosition> ().from = new Vector3 (-1000, 166);
		}
	}
	
	/// <summary>
	/// Loads level files named "Levels/&lt;mode name&gt;/&lt;mode number&gt;-&lt;n&gt;" with n
	/// counting from 1. It stops at the first missing file, so a grid can hold fewer than 25 items.
	/// </summary>
	public void LoadLevels(GameObject Grid, Difficulties diff, int from, int to)
	{
	
		for (int i = from; i < to; i++) {	
			TextAsset ta = Resources.Load("Levels/"+diff.ToString()+"/"+((int)diff)+"-"+(i+1) ) as TextAsset;
			if(!ta)
				break;
			GameObject obj = Instantiate(LvlItemPrefab) as GameObject;
			obj.transform.parent = Grid.transform;
			// Five columns 80 apart and rows 70 apart within each block of 25: index 37 gives
			// column 2 and row 12/5 = 2, so x = 0 and y = -140.
			obj.transform.localPosition = new Vector3(-160+ i%5 * 80,  i %25/5* -70);
			obj.transform.localScale = LvlItemPrefab.transform.localScale;
			obj.GetComponentInChildren<UILabel>().text = (i+1).ToString();
			obj.GetComponent<LvlItem>().Name = ta.name;
			// With done as the saved finished count, indices below done are open and show their
			// score, index done is the current level, and higher ones look like the open ones but
			// are locked. The lock is hidden and the collider enabled up to and including done, so
			// the next unplayed level can be tapped. The lock is taken as the second UISprite
			// under the item, so it depends on the prefab's order.
			obj.GetComponent<UISprite>().spriteName = !(i >= PlayerPrefs.GetInt(diff.ToString()+"Done")) ?
				"lvl_coal_power@1x"://Open
				i == PlayerPrefs.GetInt(diff.ToString()+"Done") ?
				"lvl_coal_power_current@1x":// Current
				"lvl_coal_power@1x";//Lock
			obj.GetComponent<LvlItem>().scoreGO.SetActive(!(i >= PlayerPrefs.GetInt(diff.ToString()+"Done")));
			obj.GetComponentsInChildren<UISprite>()[1].enabled =//Lock sprite
				!(i <= PlayerPrefs.GetInt(diff.ToString()+"Done"));
			obj.GetComponent<BoxCollider>().enabled = 
				(i <= PlayerPrefs.GetInt(diff.ToString()+"Done"));
			// Start always passes Difficulty, so after all calls LevelCount holds the number of
			// the last level file found.
			if(diff == Difficulty)
				Game.LevelCount = i+1;
		}
	}
	public void OnBack()
	{
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		// Hides the menu behind the loading panel before loading the "map" scene.
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel>().text = Localizations.Strings["loading"];
		Application.LoadLevel ("map");
	}
	public void OnNext()
	{
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		TweenPosition t = GameObject.Find ("Grids").GetComponent<TweenPosition>();
		// A tap while the slide is still running is ignored, keeping page in step with the
		// container position.
		if (t.enabled)
			return;
		// page is not bounded here; the limits come from SetPageNav hiding the arrows.
		page++;
		GameObject.Find ("Sound").GetComponent<Sound> ().PlaySwipe ();
		t.from = GameObject.Find ("Grids").transform.localPosition;
		t.to = new Vector3(t.from.x - 500, t.from.y);
		t.ResetToBeginning();
		t.PlayForward ();
		SetLevels ();
		SetPageNav ();
	}
	public void OnPrev()
	{
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		TweenPosition t = GameObject.Find("Grids").GetComponent<TweenPosition>();
		if (t.enabled)
			return;
		// Mirror of OnNext: slides the container 500 units right to reveal the previous page.
		page--;
		GameObject.Find ("Sound").GetComponent<Sound> ().PlaySwipe ();
		t.from = GameObject.Find ("Grids").transform.localPosition;
		t.to = new Vector3(t.from.x + 500, t.from.y);
		t.ResetToBeginning();
		t.PlayForward ();
		SetLevels ();
		SetPageNav ();
	}
	public void OnLederBoard()
	{
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_SCORE_ID");
	}
}
