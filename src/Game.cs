/*
 * Runs one level of a grid puzzle: cells hold links, hosts and sources, and the player turns
 * pieces until every host is lit. Start first calls GetLevelString, which reads LevelString to set
 * Diff, Size, score and money. It then builds the cell objects (CreateField), parses the level
 * text into the static GameField of Node objects (FillField, GetNode), and may restore a saved
 * board (LoadSave). DrawField then sets angles, repropagates power from every source and calls
 * UpdateConnected, which repaints sprites and calls OnLvlComplete once IsGameOver holds.
 * OnLvlComplete records score and money in PlayerPrefs, advances LevelNumber, Diff and
 * LevelString, and the next scene load reads them again. Most state is static and shared with
 * other classes, so Start resets much of it on every load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// Most fields are static, so they survive the Application.LoadLevel reloads; this is how
/// LevelString and Diff carry the next level into the next Start.
/// </summary>
public class Game : MonoBehaviour {
	/// <summary>
	/// Rotation choices for scrambling. Random.Range(0,4) has an exclusive upper bound, so it picks
	/// indices 0 to 3.
	/// </summary>
	public int[] Angles = {0,90,180,270};

	public GameObject MainPanel;
	public GameObject LoadingPanel;
	public GameObject TutTipPanel;
	public GameObject HelpPanel;
	/// <summary>
	/// Set by GetLevelString from the first number of LevelString. It is also the prefix of the
	/// PlayerPrefs keys "Save", "MixedAnglesSave", "Done" and "Rate", and the name of the resource
	/// folder FillField loads from.
	/// </summary>
	public static Difficulty Difficulty;
	public static Difficulties Diff = Difficulties.Easy;
	/// <summary>
	/// Indexed [row, column]. Row 0 is the first non-empty line of the level file, and a null entry
	/// is an empty cell.
	/// </summary>
	public static Node[,] GameField;
	/// <summary>
	/// Allocated in Start. UpdateConnected tests each entry for null before fading it on invisible
	/// difficulties.
	/// </summary>
	public static Cell[,] GameFieldCells;
	/// <summary>
	/// Solution angles. FillField copies them from the level file once the tutorial is done, and
	/// during the tutorial Start uses a fixed table instead. Tips copy a cell's angle from here.
	/// </summary>
	public static int[,] GameFieldAngles;
	/// <summary>
	/// The scramble drawn at level start. SaveGame stores it, and OnReshuffle restores it for
	/// levels not yet completed.
	/// </summary>
	public static int[,] GameFieldMixedAngles;
	/// <summary>
	/// Angles read by LoadSave. DrawField uses them in place of random angles while load is set.
	/// </summary>
	public static int[,] GameFieldSave;
	public static int SourceConnectionsCount;
	/// <summary>
	/// GetLevelString sets it to 5, 7 or 9, and Start must allocate the arrays only after that.
	/// </summary>
	public static int Size = 5;
	public static int StepsLeft;
	public static int StepsMax = 8;
	public List<Node> Nodes;
	public static int HostsCount = 0;
	/// <summary>
	/// Money taken per tip in OnUseTip. During the tutorial tips are free.
	/// </summary>
	public static int TipPrice = 20;
	
	public GameObject HostPrefab;
	public GameObject StraightLinkPrefab;
	public GameObject AngleLinkPrefab;
	public GameObject TLinkPrefab;
	public GameObject CellPrefab;
	public GameObject FogPanel;
	
	public static int ItemCount = 0;
	/// <summary>
	/// Counted by FillField. IsGameOver compares the number of lit hosts with it.
	/// </summary>
	public static int HostCount = 0;
	public static bool GenerateFailed = false;

	/// <summary>
	/// Form "&lt;difficulty number&gt;-&lt;level&gt;". For example, "1-1" is parsed by
	/// GetLevelString as Easy, level 1.
	/// </summary>
	public static string LevelString = "1-1";
	/// <summary>
	/// Copied in Start, before OnLvlComplete advances LevelString. OnLvlComplete then checks the
	/// key LevelStringPrev + "v" to decide whether to show the reward button.
	/// </summary>
	public static string LevelStringPrev = String.Empty;
	public static int LevelNumber = 0;
	public static int LevelScore = 0;
	/// <summary>
	/// Score at scene start, after GetLevelString. OnReshuffle puts LevelScore back to this value.
	/// </summary>
	public static int StartLevelScore = 0;
	public static int LevelMoney = 0;
	public static int StepCost = 5;
	/// <summary>
	/// OnLvlComplete compares the advanced LevelNumber with it to find the end of a difficulty.
	/// </summary>
	public static int LevelCount = 0;

	/// <summary>
	/// Side 0 to 3 that GenerateGame skips.
	/// </summary>
	public int sToAvoid;
	public static int TutStep = 0;
	public static int TutCounter = 0;

	public static bool GameOver = false;
	/// <summary>
	/// GetNode sets sourceNode to the last source parsed and appends every source to sourceNodes.
	/// Start must create the list before FillField runs.
	/// </summary>
	public static Node sourceNode = null;
	public static List<Node> sourceNodes = null;
	/// <summary>
	/// Equals Tutorialed at Start. FillField clears it for the tutorial, so the tutorial board
	/// keeps its file angles.
	/// </summary>
	public static bool Mixed = true;
	/// <summary>
	/// When set, DrawField redraws only CellToOpen, using the solution angle. DrawField clears it
	/// at the end.
	/// </summary>
	public static bool DrawTip = false;
	/// <summary>
	/// Once set, UpdateConnected returns at once, so a won board is not repainted and OnLvlComplete
	/// cannot run twice.
	/// </summary>
	public static bool complete = false;
	/// <summary>
	/// Set by LoadSave and cleared by DrawField after it has used GameFieldSave.
	/// </summary>
	public static bool load = false;
	public static bool Tutorialed = false;
	public static bool NoAd = false;

	/// <summary>
	/// Static copy of _GetRewardButton, assigned in Start.
	/// </summary>
	public static UnityEngine.GameObject GetRewardButton;
	public GameObject Step2;
	public GameObject Step3;
	public GameObject Step4;
	public GameObject _GetRewardButton;
	public GameObject RateApp;
	public GameObject ReshuffleBtn;
	public GameObject AdsPanel;
	public GameObject F5;
	public GameObject F7;
	public GameObject F9;
	public GameObject StepInvis;
	public GameObject ClockwiseBtn;
	public GameObject ShopBtn;
	public UILabel rateHeader, rateNotNow, rateDo;
	public UILabel adsHeader, adsNotNow, adsDo;
	/// <summary>
	/// Set in Start. The static UpdateConnected needs it to call OnLvlComplete.
	/// </summary>
	public static Game Instance;
	public UILabel lvlLabel, diffLabel, help1,help2,help3;


	public static bool Internet = false;
	public static bool InternetChecked = false;
	/// <summary>
	/// Other code can set this to have Update run UpdateConnected on the next frame. Update clears
	/// it afterwards.
	/// </summary>
	public static bool bUpdateConnected = false;
	/// <summary>
	/// Coin counter animation state used by Update and AnimateCoins: the seconds per step, the
	/// target label value and the time left until the next step.
	/// </summary>
	private bool bAnimateCoins = false;
	private bool bReshuffle = false;
	private float animateCoinsStep;
	private float animateCoinsGoal;
	private float animateCoinsTime;
	/// <summary>
	/// The cell a tip will open. OnUseTip and DrawField read its Buttons.pos.
	/// </summary>
	public static UnityEngine.GameObject CellToOpen = null;
	public static Admob admob = null;
	public static IAP iap = null;
	/// <summary>
	/// Starts one day in the past, so the elapsed-time test in CoOnCompleteFinished already passes
	/// on the first check.
	/// </summary>
	public static DateTime lastAdTime = DateTime.Now.AddDays(-1);
	/// <summary>
	/// Completed levels counted by CoOnCompleteFinished since the last interstitial.
	/// </summary>
	public static int adDone = 0;
	public static int antiDebilProtectionCounter = 0;
	/// <summary>
	/// Scores at or above this value are not sent to the leaderboard.
	/// </summary>
	public static int maxScore = 500000;
	public GameObject AdivinaBanner;

	/// <summary>
	/// Persisted under "Clockwise". Start and OnClockwise mirror the button with a negative X scale
	/// when it is set.
	/// </summary>
	public static bool Clockwise = false;
	public UIAtlas houseAtlas;

	/// <summary>
	/// A missing "animEnabled" key reads as 0, so animations stay off until that preference is set
	/// to a non-zero value.
	/// </summary>
	public static float AnimDuration = 0.2f;

	/// <summary>
	/// Order matters here. GetLevelString must run before the arrays are sized. sourceNodes must
	/// exist before FillField. CreateField must name the cells before LoadSave and DrawField look
	/// them up.
	/// </summary>
	void Start () {
		Menu.played = true;

		// Tutorialed still holds its value from before this load here; it is only re-read from
		// PlayerPrefs a few lines below.
		if(Tutorialed && !PlayerPrefs.HasKey("FirstAd")){
			PlayerPrefs.SetInt("FirstAd",1);
		}

		if(PlayerPrefs.GetInt ("animEnabled") == 0)
			AnimDuration = 0;
		else
			AnimDuration = 0.2f;

		bUpdateConnected = false;
		bReshuffle = false;
		bAnimateCoins = false;
		Instance = this;
		GetRewardButton = _GetRewardButton;
		// "Tut" is written by OnLvlComplete when the tutorial level is won.
		Tutorialed = PlayerPrefs.HasKey("Tut");
		Mixed = Tutorialed;
		Clockwise = PlayerPrefs.GetInt("Clockwise") == 1;
		ClockwiseBtn.transform.localScale = new Vector3(Clockwise ? -0.15f : 0.15f, 0.15f);

		GameObject.Find ("Step1Label").GetComponent<UILabel> ().text = Localizations.Strings ["tutStep1"];
		GameObject.Find ("Step2Label").GetComponent<UILabel> ().text = Localizations.Strings ["tutStep2"];
		GameObject.Find ("Step3Label").GetComponent<UILabel> ().text = Localizations.Strings ["tutStep3"];
		GameObject.Find ("Step4Label").GetComponent<UILabel> ().text = Localizations.Strings ["hardAbout"];
		GameObject.Find ("Step5Label").GetComponent<UILabel> ().text = Localizations.Strings ["invisAbout"];
		GameObject.Find ("CompleteLabel").GetComponent<UILabel> ().text = Localizations.Strings ["lvlComplete"];
		GameObject.Find ("TipLabel").GetComponent<UILabel> ().text = Localizations.Strings ["tipAbout"];
		GameObject.Find ("TutTipLabel").GetComponent<UILabel> ().text = Localizations.Strings ["tutTipAbout"];
		rateHeader.text = Localizations.Strings ["rateHeader"];
		rateNotNow.text = Localizations.Strings ["rateNotNow"];
		rateDo.text = Localizations.Strings ["rateDo"];
		adsHeader.text = Localizations.Strings ["adsHeader"];
		adsNotNow.text = Localizations.Strings ["rateNotNow"];
		adsDo.text = Localizations.Strings ["adsDo"];
		help1.text = Localizations.Strings["help1"];
		help2.text = Localizations.Strings["help2"];
		help3.text = Localizations.Strings["help3"];
		LevelStringPrev = LevelString;
		GetRewardButton.SetActive (false);
		if (Tutorialed) {
			TutStep = 0;
			TutCounter = 0;
			GameObject.Find ("Step1").SetActive (false);
		}
		complete = false;
		Step2 = GameObject.Find ("Step2");
		Step2.SetActive (false);
		Step3 = GameObject.Find ("Step3");
		Step3.SetActive (false);
		Step4.SetActive (false);
		StepInvis.SetActive (false);

		GameObject.Find ("MoneyLabel").GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("Money").ToString();
		// The label has the form "NxN: n". For example, "7x7*: 12" gives "7x7*" for the difficulty
		// label, and "12" for the level label after the space is removed.
		string diffNumber = GetLevelString ();
		// Taken before LoadSave, which may replace LevelScore with the saved value.
		StartLevelScore = LevelScore;
		GameObject.Find ("LevelScoreLabel").GetComponent<UILabel> ().text = LevelScore.ToString();
		diffLabel.text = Localizations.Strings["diff"]+"[EDE676]"+diffNumber.Split(':')[0];
		lvlLabel.text = Localizations.Strings["lvl"]+"[EDE676]"+diffNumber.Split(':')[1].Replace(" ",String.Empty);
		PlayerPrefs.SetInt ("LastDiff", (int)Diff);

		// Each help panel is shown once: the first time a hard variant or an invisible variant is
		// played.
		if(!PlayerPrefs.HasKey("HardHelp"))
			if (Diff == Difficulties.VeryHard || Diff == Difficulties.EasyHard || Diff == Difficulties.NormalHard) {
				Step4.SetActive (true);
				FogPanel.SetActive (true);
				PlayerPrefs.SetInt("HardHelp",1);
			}
		
		if(!PlayerPrefs.HasKey("InvisHelp"))
			if (Diff == Difficulties.EasyInvis || Diff == Difficulties.NormalInvis || Diff == Difficulties.HardInvis) {
				StepInvis.SetActive (true);
				FogPanel.SetActive (true);
				PlayerPrefs.SetInt("InvisHelp",1);
			}

		GameOver = false;
		DrawTip = false;
		load = false;
		ItemCount = 0;
		antiDebilProtectionCounter = 0;
		HostCount = 0;
		TutStep = 0;
		TutCounter = 0;
		StepsMax = 8;
		// Range(0,4) gives 0 to 3, one of the four sides used by GenerateGame.
		sToAvoid = UnityEngine.Random.Range(0,4);
		Difficulty = global::Difficulty.Easy;
		StepsLeft = StepsMax;
		Main.HostPrefab = HostPrefab;
		// Fresh arrays for every level, sized by the Size that GetLevelString just set.
		GameField = new Node[Size, Size];
		GameFieldCells = new Cell[Size, Size];
		GameFieldAngles = new int[Size, Size];
		GameFieldMixedAngles = new int[Size,Size];

		if(Size == 5){
			F5.SetActive(true);
		}
		else if(Size == 7){
			F7.SetActive(true);
		}
		else if(Size == 9){
			F9.SetActive(true);
		}
		
		sourceNodes = new List<Node>();
		
		
		// The tutorial board is a fixed 5x5 solution. FillField does not overwrite GameFieldAngles
		// while Tutorialed is false, so this table remains the source for tips.
		if (!Tutorialed) {
			ReshuffleBtn.SetActive(false);
			GameFieldAngles = new int[,] {
			{0, 270, 180,    0,   0},
			{0,  90,   0,    0,   0},
			{0, 270,   0,    0, 180},
			{0,   0, 180,    0,  90},
			{0,   0,   0,    0,  90}
			};
		}


		GameFieldSave = new int[Size,Size];

		CreateField ();
		FillField ();

		// A save is used only while the level is above the difficulty's "Done" count, meaning not
		// yet completed. If parsing fails, the save is deleted and OnNext reloads a scene; the
		// rest of Start is skipped.
		try{
			if(PlayerPrefs.HasKey(Diff + "Save")){
				if(LevelNumber > PlayerPrefs.GetInt(Diff.ToString()+"Done"))
					LoadSave();
			}
		}
		catch(Exception e){
			Debug.Log(e.Message);
			PlayerPrefs.DeleteKey(Diff + "Save");
			OnNext();
			return;
		}

		DrawField ();

		GameObject.Find ("Sound").GetComponent<Sound> ().PlayStart ();
		UpdateConnected ();

		// The cell named "33" is row index 2, column index 2, the centre of the 5x5 tutorial
		// board. Moving it under TutPanel keeps it visible above the fog.
		if (!Tutorialed) {
			GameObject go = GameObject.Find ("33");
			go.transform.parent = GameObject.Find ("TutPanel").transform;
			go.GetComponent<UIWidget> ().ParentHasChanged ();
			go.GetComponentInChildren<TweenScale> ().gameObject.GetComponent<UIWidget> ().ParentHasChanged ();
			FogPanel.SetActive (true);
			TutStep = 1;
		}
		// Any exception thrown while hiding the banner is ignored.
		if (Application.systemLanguage.ToString () == "Spanish") {
			try{
				Admob.bannerView.Hide();
			}
			catch(Exception){

			}
		}
		// Ads are requested only when "FirstAd" is set, which happens once the tutorial is done.
		// The interstitial also needs NoAd to be false, and the rewarded video needs Internet.
		if (!Game.NoAd && PlayerPrefs.HasKey ("FirstAd")) {
			admob.RequestInterstitial ();
		}
		
		if(Internet && PlayerPrefs.HasKey ("FirstAd"))
			admob.RequestRewardBasedVideo();
		if (Application.systemLanguage.ToString () == "Spanish" && !NoAd) {
			AdivinaBanner.SetActive(true);
		}
	}

	/// <summary>
	/// Lays out Size x Size cells 38 units apart, centred on the field's origin. For Size 5,
	/// GetCofOdd gives 2, so startXY is 76 and columns sit at x = -76, -38, 0, 38, 76. For Size 4,
	/// GetCofEven gives 3, so startXY is 57 and columns sit at -57, -19, 19, 57.
	/// </summary>
	private void CreateField(){
		float startXY = 0;
		float width = 38;
		if (Size % 2 == 1)
			startXY = GetCofOdd (Size) * width;
		else
			startXY = GetCofEven (Size) * (width/2);
		
		for(int i = Size - 1; i > -1; i--){
			for(int j = 0; j < Size; j++){
				GameObject go = (GameObject)Instantiate(CellPrefab);
				// Cells are named with 1-based row then column, for example "23" for row index 1,
				// column index 2. Other methods find cells by this name, and Buttons.pos holds the
				// matching 0-based indices.
				go.name = (i+1) + ""+ (j+1);
				go.transform.parent = GameObject.Find ("GameField").transform;
				
				// Rows go downward: row i has y = -38*i + startXY + 20.
				go.transform.localPosition = new Vector3(j * width - startXY, i * width * (-1) + startXY + 20, 0);
				go.transform.localScale = CellPrefab.transform.localScale;
				go.GetComponent<Buttons>().pos = new Point(i,j);
			}
		}

		// Scale, position and backdrop sprite depend on the board group. The 9x9 group keeps the
		// GameField's existing scale.
		if (Diff == Difficulties.Easy || Diff == Difficulties.EasyHard || Diff == Difficulties.EasyInvis || Diff == Difficulties.EasyGreedy) {
			GameObject.Find ("GameField").transform.localScale = new Vector3 (2.03f, 2.03f);
			GameObject.Find ("GameField").transform.localPosition = new Vector3 (0, -10);
			UISprite sp = GameObject.Find ("FieldBack").GetComponent<UISprite> ();
			sp.spriteName = "5x5_gamefield@1x";
			sp.MakePixelPerfect ();
			sp.transform.localScale = new Vector3 (0.41f, 0.41f);
			sp.transform.localPosition = new Vector3 (0,32);
		} else if (Diff == Difficulties.Normal || Diff == Difficulties.NormalHard || Diff == Difficulties.NormalInvis) {
			GameObject.Find ("GameField").transform.localScale = new Vector3 (1.47f, 1.47f);
			GameObject.Find ("GameField").transform.localPosition = new Vector3 (0, -8);
			UISprite sp = GameObject.Find ("FieldBack").GetComponent<UISprite> ();
			sp.spriteName = "7x7_gamefield@1x";
			sp.MakePixelPerfect ();
			sp.transform.localScale = new Vector3 (0.4f, 0.4f);
			sp.transform.localPosition = new Vector3 (0,22);
		} else {
			UISprite sp = GameObject.Find ("FieldBack").GetComponent<UISprite> ();
			GameObject.Find ("GameField").transform.localPosition = new Vector3 (0, 3);
			sp.spriteName = "9x9_game_field@1x";
			sp.MakePixelPerfect ();
			sp.transform.localScale = new Vector3 (0.4f, 0.4f);
			sp.transform.localPosition = new Vector3 (0,26);
		}
	}
	
	private void FillField(){
		// The tutorial always plays Easy level 0 unscrambled, whatever LevelString held.
		if(!Tutorialed){
			Diff = Difficulties.Easy;
			LevelNumber = 0;
			Mixed = false;
			string str = Localizations.Strings["lvl"] + "[EDE676]0";
			lvlLabel.text =str;
			GameObject.Find("LevelLabel").GetComponent<UILabel>().text = str;
			GameObject.Find("MoneyLabel").GetComponent<UILabel>().text = "0";
		}
		// The path is "Levels/<Diff name>/<Diff number>-<LevelNumber>". The number is the same one
		// GetLevelString reads from LevelString.
		TextAsset textAsset = Resources.Load("Levels/"+Diff.ToString()+"/"+(int)Diff+"-"+LevelNumber) as TextAsset;
		
		// A missing level file restarts the scene at level 1 of the same difficulty. The empty
		// board is marked complete so that it does not count as won before the reload. If level 1
		// is missing too, the scene keeps reloading.
		if(textAsset == null){
			complete = true;
			LevelNumber = 1;
			LevelString = (int)Diff+"-"+LevelNumber;
			Application.LoadLevel("game");
			return;
		}
		string textString = textAsset.text;
		// In this alternation, "\r\n" matches as "\r" and then "\n", which leaves empty entries
		// between them. The IsNullOrEmpty check skips these, and xNum counts only real rows, so
		// the rows stay contiguous.
		string[] textLines = Regex.Split(textString, "\n|\r|\r\n");
		
		int xNum = 0;
		
		for(int _yPos = 0;_yPos<textLines.Length;_yPos++){
			// Tokens are separated by single spaces. Each token becomes one cell through GetNode.
			string[] items = textLines[_yPos].Split(' ');
			
			if(string.IsNullOrEmpty(textLines[_yPos]))
				continue;
			for(int _xPos = 0;_xPos<items.Length;_xPos++){
				GameField[xNum, _xPos] = GetNode(new Point(xNum,_xPos), items[_xPos]);
				
				// Completed-board angles from the file become the solution, except during the
				// tutorial, where Start's fixed table is used.
				if(Tutorialed)
					GameFieldAngles[xNum,_xPos] = GameField[xNum, _xPos] == null ? 0 : GameField[xNum, _xPos].Angle;
				
				// ItemCount counts every piece except sources; HostCount counts hosts only.
				if(GameField[xNum, _xPos] != null && GameField[xNum, _xPos].Type != NodeType.Source){
					ItemCount++;
				}
				if(GameField[xNum, _xPos] != null && GameField[xNum, _xPos].Type == NodeType.Host){
					HostCount++;
				}
			}
			xNum++;
		}
	}

	/// <summary>
	/// Runs a deferred UpdateConnected, then steps the coin label by 1 every animateCoinsStep
	/// seconds until it reaches the goal. For example, a label of 10 and AnimateCoins(3) give a
	/// goal of 13, reached in three steps about 0.3 s apart.
	/// </summary>
	void Update(){
		if (bUpdateConnected) {
			UpdateConnected ();
			bUpdateConnected = false;
		}
		if (bAnimateCoins) {
			animateCoinsTime -= Time.deltaTime;
			if(animateCoinsTime < 0){
				int current = int.Parse(GameObject.Find("MoneyLabel").GetComponent<UILabel>().text);
				current++;
				GameObject.Find("MoneyLabel").GetComponent<UILabel>().text = current.ToString();
				if(current == animateCoinsGoal)
					bAnimateCoins = false;
				animateCoinsTime = animateCoinsStep;
			}
		}
	}
	
	/// <summary>
	/// For each of three connections, side moves up from 0, skipping sToAvoid, until Nodes holds no
	/// node at the candidate position. Sides map to up, right, down and left, and up or down gets
	/// angle 90. An occupied target cell sets GenerateFailed and stops.
	/// </summary>
	private void GenerateGame(){
		SourceConnectionsCount = 3;
		Point pos = new Point (3, 4);
		Point posDis = new Point (4, 4);
		for(int i = 0;i<SourceConnectionsCount;i++){
			int side = -1;
			do{
				side++;
				if (sToAvoid == side)
					continue;
				switch(side){
				case 0:{
					//up
					pos = new Point (3, 4);
					posDis = new Point(4,4);
					break;
				}
				case 1:{
					//right
					pos = new Point (4, 6);
					posDis = new Point(4,5);
					break;
				}
				case 2:{
					//down
					pos = new Point (6, 5);
					posDis = new Point(5,5);
					break;
				}
				case 3:{
					//left
					pos = new Point (5, 3);
					posDis = new Point(5,4);
					break;
				}
				}
			}
			while(Nodes.Contains(new Node(pos, true)));
			
			if(GameField[pos.X, pos.Y] != null){
				GenerateFailed = true;
				return;
			}
			Nodes.Add (new Node(pos, posDis, (NodeType)UnityEngine.Random.Range(0,3), side == 0 || side == 2 ? 90 : 0));
			StepsLeft = StepsMax;
		}
		
	}
	
	/// <summary>
	/// Uncompleted levels reseed Random with 1, so a fresh start of the same level always draws the
	/// same scramble. Completed levels keep the current random state.
	/// </summary>
	public void DrawField(){
		if (LevelNumber > PlayerPrefs.GetInt (Diff.ToString () + "Done"))
			UnityEngine.Random.seed = 1;
		for(int i = 0;i<Size;i++){
			for(int j = 0;j<Size;j++){
				// Empty cells are skipped. In tip mode every cell except CellToOpen is skipped
				// too.
				if(GameField[i,j] == null || (DrawTip && !CellToOpen.GetComponent<Buttons>().pos.Equals(new Point(i, j))))
					continue;
				GameObject go = GameObject.Find (i+1 + ""+ (j+1));
				Component[] compArr = go.GetComponentsInChildren<Transform>();
				
				// The child named "Item" carries the piece sprite. The loop stops after handling
				// it.
				foreach(Component c in compArr){
					if(c.name == "Item"){
						c.GetComponent<UISprite>().spriteName = GetItemSprite(GameField[i, j].Type);
						c.GetComponent<UISprite>().enabled = true;
						// Angles are randomised only when the field is mixed and this is neither a
						// reshuffle nor a tip. A reshuffle has already placed its angles, and a tip
						// places the solution. When load is set, the saved angles replace the
						// random ones.
						if(Mixed && !bReshuffle && !DrawTip){
							GameField[i,j].Angle = load ? GameFieldSave[i,j] : Angles[UnityEngine.Random.Range(0,4)];
							if(!load)
								GameFieldMixedAngles[i,j] = GameField[i,j].Angle;
						}
						
						// In tip mode the solution angle from GameFieldAngles is placed on the
						// node.
						if(DrawTip){
							GameField[i, j].Angle = GameFieldAngles[i, j];
						}
						// SetOuts runs only after this pass has settled the angle, and only
						// sources stay lit before propagation.
						GameField[i, j].SetOuts();
						GameField[i,j].IsOn = GameField[i, j].Type == NodeType.Source ? true : false;
						
						if(GameField[i, j].Type == NodeType.Host){
							// A pOut of (-2,-2) marks an unused side. Only used sides get their
							// half-line sprite enabled.
							if(!GameField[i, j].pOut1.Equals(new Point(-2, -2)))
								go.GetComponent<Cell>().out1.GetComponent<UISprite>().enabled = true;
							if(!GameField[i, j].pOut2.Equals(new Point(-2, -2)))
								go.GetComponent<Cell>().out2.GetComponent<UISprite>().enabled = true;
							if(!GameField[i, j].pOut3.Equals(new Point(-2, -2)))
								go.GetComponent<Cell>().out3.GetComponent<UISprite>().enabled = true;
							if(!GameField[i, j].pOut4.Equals(new Point(-2, -2)))
								go.GetComponent<Cell>().out4.GetComponent<UISprite>().enabled = true;
							
							c.GetComponent<UISprite>().transform.localScale = new Vector3(0.8f, 0.8f);
							
							// Rotate adds Angle to the current rotation of each out sprite. Tip
							// and reshuffle redraws instead set absolute angles: out1 at Angle,
							// and out2, out3 and out4 at 90, 180 and 270 more. For example, Angle
							// 90 gives 90, 180, 270 and 360.
							if(!DrawTip && !bReshuffle){
								go.GetComponent<Cell>().out1.transform.Rotate(new Vector3(0,0,1), GameField[i, j].Angle);
								go.GetComponent<Cell>().out2.transform.Rotate(new Vector3(0,0,1), GameField[i, j].Angle);
								go.GetComponent<Cell>().out3.transform.Rotate(new Vector3(0,0,1), GameField[i, j].Angle);
								go.GetComponent<Cell>().out4.transform.Rotate(new Vector3(0,0,1), GameField[i, j].Angle);
							}
							else{
								go.GetComponent<Cell>().out1.transform.eulerAngles = new Vector3(0,0,GameField[i, j].Angle);
								go.GetComponent<Cell>().out2.transform.eulerAngles = new Vector3(0,0,GameField[i, j].Angle + 90);
								go.GetComponent<Cell>().out3.transform.eulerAngles = new Vector3(0,0,GameField[i, j].Angle + 180);
								go.GetComponent<Cell>().out4.transform.eulerAngles = new Vector3(0,0,GameField[i, j].Angle + 270);
							}
							
						}
						else if(GameField[i, j].Type == NodeType.Source){
							if(!GameField[i, j].pOut1.Equals(new Point(-2, -2)))
								go.GetComponent<Cell>().out1.GetComponent<UISprite>().enabled = true;
							if(!GameField[i, j].pOut2.Equals(new Point(-2, -2)))
								go.GetComponent<Cell>().out2.GetComponent<UISprite>().enabled = true;
							if(!GameField[i, j].pOut3.Equals(new Point(-2, -2)))
								go.GetComponent<Cell>().out3.GetComponent<UISprite>().enabled = true;
							if(!GameField[i, j].pOut4.Equals(new Point(-2, -2)))
								go.GetComponent<Cell>().out4.GetComponent<UISprite>().enabled = true;
							
							c.GetComponent<UISprite>().transform.localScale = new Vector3(0.8f, 0.8f);
							if(!DrawTip && !bReshuffle){
								go.GetComponent<Cell>().out1.transform.Rotate(new Vector3(0,0,1), GameField[i, j].Angle);
								go.GetComponent<Cell>().out2.transform.Rotate(new Vector3(0,0,1), GameField[i, j].Angle);
								go.GetComponent<Cell>().out3.transform.Rotate(new Vector3(0,0,1), GameField[i, j].Angle);
								go.GetComponent<Cell>().out4.transform.Rotate(new Vector3(0,0,1), GameField[i, j].Angle);
							}
							else{
								go.GetComponent<Cell>().out1.transform.eulerAngles = new Vector3(0,0,GameField[i, j].Angle);
								go.GetComponent<Cell>().out2.transform.eulerAngles = new Vector3(0,0,GameField[i, j].Angle + 90);
								go.GetComponent<Cell>().out3.transform.eulerAngles = new Vector3(0,0,GameField[i, j].Angle + 180);
								go.GetComponent<Cell>().out4.transform.eulerAngles = new Vector3(0,0,GameField[i, j].Angle + 270);
							}
						}
						else{
							// Link pieces rotate the whole Item sprite instead of separate
							// half-lines.
							c.GetComponent<UISprite>().transform.rotation = Quaternion.Euler(0,0,GameField[i, j].Angle);
						}
						break;
					}
				}
			}
		}
		// Both one-shot flags are cleared once the board has been drawn.
		load = false;
		bReshuffle = false;
		// All lit state on non-source pieces is cleared, including both halves of a Cross, so
		// propagation starts from a dark board.
		for(int i = 0;i<Size;i++){
			for(int j = 0;j<Size;j++){
				if(GameField[i,j] != null && GameField[i,j].Type != NodeType.Source){
					if(GameField[i, j].Type == NodeType.Cross){
						GameField[i,j].AngleNode1.IsOn = false;
						GameField[i,j].AngleNode2.IsOn = false;
					}
					GameField[i,j].IsOn = false;
					GameField[i,j].IsOn1 = false;
					GameField[i,j].IsOn2 = false;
					GameField[i,j].IsOn3 = false;
					GameField[i,j].IsOn4 = false;
				}
			}
		}
		
		
		// Power spreads from each source into the neighbour at every valid output through
		// Node.CheckConnected.
		foreach(Node node1 in sourceNodes){
			if(Node.IsPosValid(node1.pOut1))
				Node.CheckConnected(GameField[node1.pOut1.X, node1.pOut1.Y]);
			if(Node.IsPosValid(node1.pOut2))
				Node.CheckConnected(GameField[node1.pOut2.X, node1.pOut2.Y]);
			if(Node.IsPosValid(node1.pOut3))
				Node.CheckConnected(GameField[node1.pOut3.X, node1.pOut3.Y]);
			if(Node.IsPosValid(node1.pOut4))
				Node.CheckConnected(GameField[node1.pOut4.X, node1.pOut4.Y]);
		}
		
		// DrawTip must be cleared before UpdateConnected, because that call may finish the level.
		DrawTip = false;
		UpdateConnected ();
	}
	
	/// <summary>
	/// Repaints every piece from its IsOn flags, then checks for a win.
	/// </summary>
	public static void UpdateConnected(){
		if(complete)
			return;
		for(int i = 0;i<Size;i++){
			for(int j = 0;j<Size;j++){
				if(GameField[i,j] == null)
					continue;
				GameObject go = GameObject.Find (i+1 + ""+ (j+1));
				
				Component[] compArr = go.GetComponentsInChildren<Transform>();
				
				foreach(Component c in compArr){
					if(c.name == "Item"){
						if(GameField[i, j].Type == NodeType.Host){
							if(GameField[i,j].IsOn){
								UISprite sp = c.gameObject.GetComponent<UISprite>();
								SetHouse(sp,true);
							}
							else{
								UISprite sp = c.gameObject.GetComponent<UISprite>();

								SetHouse(sp,false);
							}
							// Lit half-lines use "halflinel", unlit ones "halfline". A dpi under
							// 10, which includes a reported 0, picks the "1" variants.
							if(GameField[i, j].IsOn1){
								go.GetComponent<Cell>().out1.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halflinel1" : "halflinel";
							}
							else{
								go.GetComponent<Cell>().out1.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halfline1" : "halfline";
							}
							
							if(GameField[i, j].IsOn2){
								go.GetComponent<Cell>().out2.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halflinel1" : "halflinel";
							}
							else{
								go.GetComponent<Cell>().out2.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halfline1" : "halfline";
							}
							
							if(GameField[i, j].IsOn3){
								go.GetComponent<Cell>().out3.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halflinel1" : "halflinel";
							}
							else{
								go.GetComponent<Cell>().out3.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halfline1" : "halfline";
							}
							
							if(GameField[i, j].IsOn4){
								go.GetComponent<Cell>().out4.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halflinel1" : "halflinel";
							}
							else{
								go.GetComponent<Cell>().out4.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halfline1" : "halfline";
							}
							
						}
						else if(GameField[i, j].Type == NodeType.Source){
							UISprite sp = c.gameObject.GetComponent<UISprite>();
							sp.spriteName = "5x5_powerplant@2x";
							sp.MakePixelPerfect();
							sp.transform.localScale = new Vector3(0.46f, 0.46f);
						}
						else if(GameField[i, j].IsOn && GameField[i, j].Type != NodeType.Cross){
							UISprite sp = c.gameObject.GetComponent<UISprite>();
							if(GameField[i, j].Type == NodeType.StraightLink){
								sp.spriteName = Screen.dpi < 10 ? "5x5_line_light@1x" : "5x5_line_light@2x";
							}
							else if(GameField[i, j].Type == NodeType.AngleLink){
								sp.spriteName = Screen.dpi < 10 ? "5x5_angle_light@1x" : "5x5_angle_light@2x";
							}
							else if(GameField[i, j].Type == NodeType.Cross){
								sp.spriteName = Screen.dpi < 10 ? "cross_el" : "cross_el";
							}
							else{
								sp.spriteName = Screen.dpi < 10 ? "5x5_triple_light@1x" : "5x5_triple_light@2x";
							}
							sp.MakePixelPerfect();
							sp.transform.localScale = new Vector3(0.6f, 0.6f);
						}
						else{
							UISprite sp = c.gameObject.GetComponent<UISprite>();
							if(GameField[i, j].Type == NodeType.StraightLink){
								sp.spriteName = Screen.dpi < 10 ? "5x5_line@1x" : "5x5_line@2x";
							}
							else if(GameField[i, j].Type == NodeType.AngleLink){
								sp.spriteName = Screen.dpi < 10 ? "5x5_angle@1x" : "5x5_angle@2x";
							}
							else if(GameField[i, j].Type == NodeType.Cross){
								// A Cross hides its main sprite and shows crossEl. Each half shows
								// "cross_on" or "cross_off" from its own IsOn.
								c.GetComponent<UISprite>().enabled = false;
								go.GetComponent<Cell>().crossEl.SetActive(true);
								go.GetComponent<Cell>().cross1.GetComponent<UISprite>().spriteName = GameField[i,j].AngleNode1.IsOn ? "cross_on" : "cross_off";
								go.GetComponent<Cell>().cross2.GetComponent<UISprite>().spriteName = GameField[i,j].AngleNode2.IsOn ? "cross_on" : "cross_off";
								
							}
							else{
								sp.spriteName = Screen.dpi < 10 ? "5x5_triple@1x" : "5x5_triple@2x";
							}
							sp.MakePixelPerfect();
							sp.transform.localScale = new Vector3(0.6f, 0.6f);
							
							// On invisible difficulties an unlit piece, or an unlit half of a
							// Cross, is faded to alpha 0. Lit pieces take the branch above and are
							// not faded here.
							if(Diff==Difficulties.EasyInvis||Diff==Difficulties.NormalInvis||Diff==Difficulties.HardInvis){
								if(GameField[i, j].Type == NodeType.Cross){
									if(!GameField[i,j].AngleNode1.IsOn && GameFieldCells[i,j] != null){
										GameFieldCells[i,j].cross1.GetComponent<UISprite>().alpha = 0;
									}
									if(!GameField[i,j].AngleNode2.IsOn && GameFieldCells[i,j] != null){
										GameFieldCells[i,j].cross2.GetComponent<UISprite>().alpha = 0;
									}
								} else {
									if(GameFieldCells[i,j] != null){
										GameFieldCells[i,j].sprite.alpha = 0;
									}
								}
							}
						}
					}
				}
			}
		}
		
		// IsGameOver also sets the static GameOver flag.
		if(IsGameOver() && !complete){
			Instance.OnLvlComplete();
		}
	}

	/// <summary>
	/// "house0" keeps the default building sprites from the current atlas. Any other "houseN"
	/// switches to houseAtlas and uses "hN" or "hN_on", with a scale chosen per N. For example,
	/// "house6" is also shifted 5 units right and scaled 0.5.
	/// </summary>
	public static void SetHouse(UISprite sp,bool on){
		if(PlayerPrefs.GetString("CurrentHouse") == "house0"){
			sp.spriteName = on ? "5x5_building@2x" :"5x5_building_light@2x";
			sp.MakePixelPerfect();
			sp.transform.localScale = new Vector3(0.48f, 0.48f);
			return;
		}
		// The number is whatever follows "house" in the stored string.
		int houseNumber = int.Parse(PlayerPrefs.GetString("CurrentHouse").Replace("house",string.Empty));
		sp.atlas = Instance.houseAtlas;
		sp.spriteName = on ? "h"+houseNumber+"_on" : "h"+houseNumber;
		sp.MakePixelPerfect();
		if(houseNumber == 2 || houseNumber == 4 || houseNumber == 5 || houseNumber == 7)
			sp.transform.localScale = new Vector3(0.6f, 0.6f);
		else
		if(houseNumber == 1)
			sp.transform.localScale = new Vector3(0.52f, 0.52f);
		else
			if(houseNumber == 6){
				sp.transform.localPosition = new Vector3(5, 0);
				sp.transform.localScale = new Vector3(0.5f, 0.5f);
			}
			else
				if(houseNumber == 8)
					sp.transform.localScale = new Vector3(0.5f, 0.5f);
				else
					sp.transform.localScale = new Vector3(0.55f, 0.55f);

	}
	
	/// <summary>
	/// Sets complete first, which stops further UpdateConnected repaints while the win is being
	/// recorded.
	/// </summary>
	public void OnLvlComplete(){
		AdivinaBanner.SetActive (false);
		ReshuffleBtn.SetActive (false);
		ClockwiseBtn.SetActive (false);
		ShopBtn.SetActive (true);
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayWin ();
		complete = true;
		// The reward button appears only on scrambled levels with Internet, a loaded rewarded
		// video and the tutorial done, and only while LevelStringPrev + "v" is not stored.
		if (Mixed && Internet && admob.rewardBasedVideo.IsLoaded () && Tutorialed) {
			if(!PlayerPrefs.HasKey(LevelStringPrev + "v"))
				GetRewardButton.SetActive(true);
		}
		// A first completion shows the full score and money, deletes the save and stores
		// LevelScore as the level's best. A replay shows only the gain over the stored best. For
		// example, a best of 700 and a score of 900 show "+200" and add 200 to "Score".
		if (LevelNumber > PlayerPrefs.GetInt (Diff.ToString () + "Done")) {
			GameObject.Find ("CompleteScoreLabel").GetComponent<UILabel> ().text = "+"+LevelScore;
			GameObject.Find ("CompleteMoneyLabel").GetComponent<UILabel> ().text = "+" + LevelMoney;
			PlayerPrefs.DeleteKey (Diff + "Save");
			PlayerPrefs.SetInt(LevelString,LevelScore);
		} else {
			GameObject.Find("CompleteScoreLabel").GetComponent<UILabel>().text = 
				PlayerPrefs.GetInt(LevelString) < LevelScore ?
						"+"+ (LevelScore - PlayerPrefs.GetInt(LevelString)) :
						"+0";
			GameObject.Find("CompleteMoneyLabel").GetComponent<UILabel>().text = "+0";
			if(PlayerPrefs.GetInt(LevelString) < LevelScore && Tutorialed){
				PlayerPrefs.SetInt("Score",PlayerPrefs.GetInt("Score") + LevelScore - PlayerPrefs.GetInt(LevelString));
				PlayerPrefs.SetInt(LevelString,LevelScore);
			}

			// Winning the tutorial pays 20 money and writes "Tut", which makes Tutorialed true on
			// the next Start.
			if (!Tutorialed) {
				GameObject.Find ("CompleteMoneyLabel").GetComponent<UILabel> ().text = "+" + 20;
				PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + 20);
				GameObject.Find ("CompleteScoreLabel").GetComponent<UILabel> ().text = "+0";
				PlayerPrefs.SetInt("Tut", 1);
			}
		}

		GameObject.Find ("CompletePanel").GetComponent<TweenPosition> ().enabled = true;
		GameObject.Find ("NextBtn").transform.localScale = new Vector3 (0.2f, 0.2f);
		
		// Each host's tween runs from its current scale down to 0.07 less.
		for(int i = 0;i<Size;i++){
			for(int j = 0;j<Size;j++){
				if(GameField[i, j] != null && GameField[i, j].Type == NodeType.Host){
					GameObject house = GameObject.Find (i+1 + ""+ (j+1));
					TweenScale ts = house.GetComponentInChildren<TweenScale>();
					float scale = ts.gameObject.transform.localScale.x;
					ts.from = new Vector3(scale,scale);
					ts.to = new Vector3(scale-.07f,scale-.07f);
					ts.enabled = true;
				}
			}
		}
		
		// Totals grow only on a first completion, and the coin label animates up by LevelMoney.
		if (LevelNumber > PlayerPrefs.GetInt (Diff.ToString () + "Done")) {
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + LevelScore);
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + LevelMoney);
			AnimateCoins(LevelMoney);
		} 
		
		
		// "Done" becomes the number just finished if that is higher. For example, with Done = 4,
		// finishing level 5 gives LevelNumber 6, which is above 4, so Done is set to 5.
		LevelNumber++;
		if (LevelNumber > PlayerPrefs.GetInt (Diff.ToString () + "Done")) {
			PlayerPrefs.SetInt(Diff.ToString () + "Done", LevelNumber - 1);
		}
		
		// Past the last level of a difficulty that has a follower, LevelNumber wraps to 1 and Diff
		// moves on: Easy to Normal to Hard, EasyHard to NormalHard to VeryHard, EasyInvis to
		// NormalInvis to HardInvis. EasyGreedy has no follower and restarts at level 1. The rating
		// panel opens once per difficulty, unless "Rated" is set.
		if (LevelNumber > LevelCount && Diff != Difficulties.HardInvis && Diff != Difficulties.Hard && Diff != Difficulties.VeryHard && LevelNumber != 1) {
			LevelNumber = 1;
			if (!PlayerPrefs.HasKey (Diff + "Rate") && !PlayerPrefs.HasKey("Rated")) {
				RateApp.GetComponent<TweenScale> ().enabled = true;
				FogPanel.SetActive (true);
				PlayerPrefs.SetInt(Diff + "Rate",1);
			}
			
			if (Diff == Difficulties.Easy) {
				Diff = Difficulties.Normal;
			}
			else if (Diff == Difficulties.Normal) {
				Diff = Difficulties.Hard;
			} else if (Diff == Difficulties.EasyHard) {
				Diff = Difficulties.NormalHard;
			} else if (Diff == Difficulties.NormalHard) {
				Diff = Difficulties.VeryHard;
			} else if (Diff == Difficulties.EasyInvis) {
				Diff = Difficulties.NormalInvis;
			} else if (Diff == Difficulties.NormalInvis) {
				Diff = Difficulties.HardInvis;
			}
			Levels.Difficulty = Diff;
		}
		// HardInvis has no follower, so its rating prompt is handled on its own here.
		if (LevelNumber > LevelCount && Diff == Difficulties.HardInvis && LevelNumber != 1 && !PlayerPrefs.HasKey("Rated") && !PlayerPrefs.HasKey(Diff + "Rate")) {
			RateApp.GetComponent<TweenScale> ().enabled = true;
			FogPanel.SetActive (true);
			PlayerPrefs.SetInt(Diff + "Rate",1);
		}
		
		// The next Start reads this to load the following level.
		LevelString = ((int)Diff) + "-" + LevelNumber;
		
		// A score is reported only when the user is signed in and the total is below maxScore.
		if(Social.localUser.authenticated)
			if(PlayerPrefs.GetInt("Score") < maxScore)
				Social.ReportScore(PlayerPrefs.GetInt("Score"),"LEADERBOARD_SCORE_ID",delegate(bool success) { 
					if (success) 
						Debug.Log("Update Score Success");
					else 
						Debug.Log("Update Score Fail");
				}); 
		
		// Each achievement is checked against its stored counter and unlocked once.
		CheckAchievement ("AchScore50000", "Score", 50000, "ACHIEVEMENT_SCORE_50000_ID");
		CheckAchievement ("AchScore20000", "Score", 20000, "ACHIEVEMENT_SCORE_20000_ID");
		CheckAchievement ("AchScore", "Score", 10000, "ACHIEVEMENT_SCORE_10000_ID");
		CheckAchievement ("AchScore5000", "Score", 5000, "ACHIEVEMENT_SCORE_5000_ID");
		CheckAchievement ("AchScore1000", "Score", 1000, "ACHIEVEMENT_SCORE_1000_ID");
		CheckAchievement ("Ach5x5", "EasyDone", Map.EasyCount, "ACHIEVEMENT_5X5_ID");
		CheckAchievement ("Ach7x7", "NormalDone", Map.NormalCount, "ACHIEVEMENT_7X7_ID");
		CheckAchievement ("Ach9x9", "HardDone", Map.HardCount, "ACHIEVEMENT_9X9_ID");
		CheckAchievement ("Ach5x5h", "EasyHardDone", 75, "ACHIEVEMENT_5X5_HARD_ID");
		CheckAchievement ("Ach7x7h", "NormalHardDone", 75, "ACHIEVEMENT_7X7_HARD_ID");
		CheckAchievement ("Ach9x9h", "VeryHardDone", 75, "ACHIEVEMENT_9X9_HARD_ID");
		CheckAchievement ("Ach5x5Invis", "EasyInvisDone", 75, "ACHIEVEMENT_5X5_INVIS_ID");
		CheckAchievement ("Ach7x7Invis", "NormalInvisDone", 75, "ACHIEVEMENT_7X7_INVIS_ID");
		CheckAchievement ("Ach9x9Invis", "HardInvisDone", 25, "ACHIEVEMENT_9X9_INVIS_ID");
		CheckAchievement ("AchMoney", "Money", 200, "ACHIEVEMENT_MONEY_ID");
	}
	
	/// <summary>
	/// Counts the lit hosts and reports a win when that equals HostCount from FillField. A board
	/// with no hosts counts as won at once.
	/// </summary>
	public static bool IsGameOver(){
		int connected = 0;
		int hostCount = 0;
		for(int i = 0;i<Size;i++){
			for(int j = 0;j<Size;j++){
				if(GameField[i, j] != null && GameField[i, j].Type != NodeType.Source){
					if(GameField[i, j].IsOn)
						connected++;
					if(GameField[i, j].IsOn && GameField[i, j].Type == NodeType.Host)
						hostCount++;
				}
			}
		}
		
		GameOver = HostCount == hostCount;
		
		return  HostCount == hostCount;
	}
	
	/// <summary>
	/// Any type not listed, such as Cross or Source, gets the straight link prefab.
	/// </summary>
	public GameObject GetPrefab(NodeType type){
		switch(type){
		case NodeType.StraightLink: default: return StraightLinkPrefab;
		case NodeType.TLink: return TLinkPrefab;
		case NodeType.AngleLink: return AngleLinkPrefab;
		case NodeType.Host: return HostPrefab;
		}
	}
	
	/// <summary>
	/// Any type not listed gets the straight connection sprite.
	/// </summary>
	public string GetItemSprite(NodeType type){
		switch(type){
			case NodeType.StraightLink: default: return "s_connection";
			case NodeType.TLink: return "t_connection";
			case NodeType.Cross: return "cross_el";
			case NodeType.AngleLink: return "a_connection";
			case NodeType.Host: 
				return "5x5_building_light@2x";
			case NodeType.Source: 
				return "5x5_powerplant@2x";
		}
	}
	
	/// <summary>
	/// Turns one level token into a node. A token starting with h or H is a host, and its letters
	/// pick outputs: u is pOut2 (row - 1), r is pOut1 (column + 1), d is pOut4 (row + 1) and l is
	/// pOut3 (column - 1). One- and two-side tokens are matched exactly. Other host tokens get the
	/// three sides other than the first of l, u, r, d they lack, so "hurd" opens up, right and
	/// down. Tokens must be non-empty, because value[0] is read first.
	/// </summary>
	public Node GetNode(Point pos, string value){
		if(value[0].ToString().ToLower() == "h"){
			Node n = new Node(pos);
			n.Type = NodeType.Host;
			if(value == "hu"){
				n.pOut2 = new Point(pos.X-1, pos.Y);
			}
			else if(value == "hr"){
				n.pOut1 = new Point(pos.X, pos.Y+1);
			}
			else if(value == "hd"){
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(value == "hl"){
				n.pOut3 = new Point(pos.X, pos.Y-1);
			}
			else if(value == "hur"){
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut1 = new Point(pos.X, pos.Y+1);
			}
			else if(value == "hud"){
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(value == "hul"){
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut3 = new Point(pos.X, pos.Y-1);
			}
			else if(value == "hrd"){
				n.pOut1 = new Point(pos.X, pos.Y+1);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(value == "hrl"){
				n.pOut1 = new Point(pos.X, pos.Y+1);
				n.pOut3 = new Point(pos.X, pos.Y-1);
			}
			else if(value == "hdl"){
				n.pOut4 = new Point(pos.X+1, pos.Y);
				n.pOut3 = new Point(pos.X, pos.Y-1);
			}
			else if(!value.Contains("l")){
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut1 = new Point(pos.X, pos.Y+1);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(!value.Contains("u")){
				n.pOut3 = new Point(pos.X, pos.Y-1);
				n.pOut1 = new Point(pos.X, pos.Y+1);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(!value.Contains("r")){
				n.pOut3 = new Point(pos.X, pos.Y-1);
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(!value.Contains("d")){
				n.pOut3 = new Point(pos.X, pos.Y-1);
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut1 = new Point(pos.X, pos.Y+1);
			}
			
			return n;
		}
		else if(value == "0"){
			return null;
		}
		else if(value == "rl" || value == "lr"){
			return new Node(pos, NodeType.StraightLink, 0);
		}
		else if(value == "ud" || value == "du"){
			return new Node(pos, NodeType.StraightLink, 90);
		}
		
		else if(value == "ul"){
			return new Node(pos, NodeType.AngleLink, 90);
		}
		else if(value == "ur"){
			return new Node(pos, NodeType.AngleLink, 0);
		}
		else if(value == "rd"){
			return new Node(pos, NodeType.AngleLink, 270);
		}
		else if(value == "dl"){
			return new Node(pos, NodeType.AngleLink, 180);
		}
		
		else if(value == "url"){
			return new Node(pos, NodeType.TLink, 0);
		}
		else if(value == "urd"){
			return new Node(pos, NodeType.TLink, -90);
		}
		else if(value == "rdl"){
			return new Node(pos, NodeType.TLink, -180);
		}
		else if(value == "udl"){
			return new Node(pos, NodeType.TLink, 90);
		}
		
		
		else if(value== "urdl"){
			Node n = new Node(pos, NodeType.Cross, 0);
			n.AngleNode1 = new Node(pos, NodeType.AngleLink, 0);
			n.AngleNode2 = new Node(pos, NodeType.AngleLink, 180);
			n.AngleNode1.IsOn = false;
			n.AngleNode2.IsOn = false;
			n.AngleNode1.SetOuts();
			n.AngleNode2.SetOuts();
			return n;
		}
		else if(value == "rdlu"){
			Node n = new Node(pos, NodeType.Cross, 90);
			n.AngleNode1 = new Node(pos, NodeType.AngleLink, 90);
			n.AngleNode2 = new Node(pos, NodeType.AngleLink, 270);
			n.AngleNode1.IsOn = false;
			n.AngleNode2.IsOn = false;
			n.AngleNode1.SetOuts();
			n.AngleNode2.SetOuts();
			return n;
		}
		
		
		else if(value[0].ToString() == "s"){
			Node n = new Node(pos);
			n.IsOn = true;
			if(value == "su"){
				n.pOut2 = new Point(pos.X-1, pos.Y);
			}
			else if(value == "sr"){
				n.pOut1 = new Point(pos.X, pos.Y+1);
			}
			else if(value == "sd"){
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(value == "sl"){
				n.pOut3 = new Point(pos.X, pos.Y-1);
			}
			else if(value == "sur"){
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut1 = new Point(pos.X, pos.Y+1);
			}
			else if(value == "sud"){
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(value == "sul"){
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut3 = new Point(pos.X, pos.Y-1);
			}
			else if(value == "srd"){
				n.pOut1 = new Point(pos.X, pos.Y+1);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(value == "srl"){
				n.pOut1 = new Point(pos.X, pos.Y+1);
				n.pOut3 = new Point(pos.X, pos.Y-1);
			}
			else if(value == "sdl"){
				n.pOut4 = new Point(pos.X+1, pos.Y);
				n.pOut3 = new Point(pos.X, pos.Y-1);
			}
			else if(!value.Contains("l")){
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut1 = new Point(pos.X, pos.Y+1);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(!value.Contains("u")){
				n.pOut3 = new Point(pos.X, pos.Y-1);
				n.pOut1 = new Point(pos.X, pos.Y+1);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(!value.Contains("r")){
				n.pOut3 = new Point(pos.X, pos.Y-1);
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut4 = new Point(pos.X+1, pos.Y);
			}
			else if(!value.Contains("d")){
				n.pOut3 = new Point(pos.X, pos.Y-1);
				n.pOut2 = new Point(pos.X-1, pos.Y);
				n.pOut1 = new Point(pos.X, pos.Y+1);
			}
			sourceNode = n;
			sourceNodes.Add(n);
			return n;
		}
		// An unrecognised token is treated as an empty cell.
		return null;
	}
	
	/// <summary>
	/// Closes only the topmost overlay, checked in this order: help, ads offer, rating, tutorial
	/// step 1, hard help, invisible help, then the tip and store panels.
	/// </summary>
	public void OnCloseTip(){
		if(HelpPanel.transform.localScale.x > 0){
			FogPanel.SetActive(false);
			HelpPanel.GetComponent<TweenScale>().PlayReverse();
			return;
		}
		if(AdsPanel.transform.localScale.x > 0){
			FogPanel.SetActive(false);
			AdsPanel.transform.localScale = new Vector3(0,0);
			return;
		}

		if(RateApp.transform.localScale.x > 0){
			FogPanel.SetActive(false);
			RateApp.transform.localScale = new Vector3(0,0);
			return;
		}

		if(GameObject.Find("Step1")){
			OnStep1();
			return;
		}

		if(Step4.activeInHierarchy){
			Step4.SetActive(false);
			FogPanel.SetActive(false);
			return;
		}
		if(StepInvis.activeInHierarchy){
			StepInvis.SetActive(false);
			FogPanel.SetActive(false);
			return;
		}

		// During the tutorial, step 1, and step 2 once TutCounter reaches 3, keep the tip panel
		// open.
		if (!Tutorialed) {
			if(TutStep == 1 || (TutStep == 2 && TutCounter == 3))
				return;
		}
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		(GameObject.Find(Tutorialed ? "TipPanel" : "TutTipPanel")).GetComponent<TweenScale>().PlayReverse();
		GameObject.Find("StorePanel").GetComponent<TweenScale>().PlayReverse();
		FogPanel.SetActive (false);
	}
	
	/// <summary>
	/// A tip sets CellToOpen to its solution angle, marks it opened and framed, and redraws only
	/// that cell through DrawTip. It is free during the tutorial and costs TipPrice afterwards.
	/// Without enough money, the store opens and the tip panel collapses.
	/// </summary>
	public void OnUseTip(){
		if (PlayerPrefs.GetInt ("Money") >= TipPrice || !Tutorialed) {
			GameObject.Find ("Sound").GetComponent<Sound> ().PlayHint ();

			if(!Tutorialed){
				GameObject.Find (Tutorialed ? "TipPanel" : "TutTipPanel").GetComponent<TweenScale>().PlayReverse();
				Point pos = CellToOpen.GetComponent<Buttons>().pos;
				GameField[pos.X, pos.Y].Angle = GameFieldAngles[pos.X, pos.Y];
				DrawTip = true;
				CellToOpen.GetComponent<Buttons>().opened = true;
				CellToOpen.GetComponent<Cell>().frame.SetActive(true);
				DrawField();
				FogPanel.SetActive(false);
				// Moves the tutorial on one step and closes the Step3 hint.
				TutStep++;
				TutCounter++;
				Step3.SetActive(false);
			}
			else{
				PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") - TipPrice);
				PlayerPrefs.SetInt ("TipsUsed", PlayerPrefs.GetInt ("TipsUsed") + 1);
				CheckAchievement("AchTips","TipsUsed",10,"ACHIEVEMENT_TIPS_ID");
				GameObject.Find ("MoneyLabel").GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("Money").ToString ();
				GameObject.Find (Tutorialed ? "TipPanel" : "TutTipPanel").GetComponent<TweenScale>().PlayReverse();
				Point pos = CellToOpen.GetComponent<Buttons>().pos;
				GameField[pos.X, pos.Y].Angle = GameFieldAngles[pos.X, pos.Y];
				DrawTip = true;
				CellToOpen.GetComponent<Buttons>().opened = true;
				CellToOpen.GetComponent<Cell>().frame.SetActive(true);
				DrawField();
				FogPanel.SetActive(false);

				// Saving records the cell as opened ("o"), so after a reload the hint still shows. A
				// hint that wins the level saves nothing for the next one.
				if(!complete)
					SaveGame();
			}
		} else {
			GameObject.Find("StorePanel").GetComponent<TweenScale>().PlayForward();
			(GameObject.Find(Tutorialed ? "TipPanel" : "TutTipPanel")).GetComponent<TweenScale>().ResetToBeginning();
			(GameObject.Find(Tutorialed ? "TipPanel" : "TutTipPanel")).transform.localScale = new Vector3(0, 0);
		}
	}
	
	/// <summary>
	/// During the tutorial the player returns to "main", otherwise to "levels".
	/// </summary>
	public void OnBack(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Application.LoadLevel(Tutorialed ? "levels" : "main");
	}
	
	/// <summary>
	/// A reload of "game" makes Start read the LevelString that OnLvlComplete advanced. After the
	/// last level of Hard, VeryHard or HardInvis, the player goes to "map" instead. The values 76
	/// and 26 are one past 75 and 25, the counts used by the matching achievement checks.
	/// </summary>
	public void OnNext(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		if(!Tutorialed){
			// Sets the flag in memory at once; Start re-reads it from "Tut" anyway.
			Tutorialed = true;
			Application.LoadLevel("map");
		} else
		if(Diff == Difficulties.Hard && LevelNumber == Map.HardCount + 1
		   || Diff == Difficulties.VeryHard && LevelNumber == 76
		   || Diff == Difficulties.HardInvis && LevelNumber == 26){
			MainPanel.SetActive (false);
			LoadingPanel.SetActive (true);
			GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
			Application.LoadLevel("map");
		} else {
			MainPanel.SetActive (false);
			LoadingPanel.SetActive (true);
			GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
			Application.LoadLevel("game");
		}
	}
	
	/// <summary>
	/// Saves only levels not yet completed. The save has Size lines of space-separated current
	/// angles, using "0" for empty cells and an "o" suffix for opened cells, then a final line
	/// holding LevelScore. For example, a row might be "90 0o 0 180 270". A second string with the
	/// same layout holds the scramble angles.
	/// </summary>
	public static void SaveGame(){
		if(LevelNumber>PlayerPrefs.GetInt(Diff.ToString()+"Done")){
			string str = String.Empty;
			string strMixed = String.Empty;
			for(int i = 0;i<Size;i++){
				for(int j = 0;j<Size;j++){
					if(GameField[i,j] == null){
						str+="0 ";
						strMixed+="0 ";
					}
					else{
						Buttons b = GameObject.Find (i+1 + ""+ (j+1)).GetComponent<Buttons>();
						str+= b.opened ? GameField[i,j].Angle + "o " : GameField[i,j].Angle+" ";
						strMixed+= GameFieldMixedAngles[i,j] + " ";
					}
				}
				// Drops the trailing space of each row before the newline.
				str = str.Remove(str.Length-1);
				strMixed = strMixed.Remove(strMixed.Length-1);
				str+="\n";
				strMixed+="\n";
			}
			str+=LevelScore;
			PlayerPrefs.SetString(Diff+"Save",str);
			PlayerPrefs.SetString(Diff+"MixedAnglesSave",strMixed);
		}
	}
	
	/// <summary>
	/// Must run after FillField, because it skips cells that are null in GameField, and before
	/// DrawField, which consumes GameFieldSave while load is set. It also needs the same Size as
	/// when the board was saved. For example, "270o" marks the cell opened and framed and stores
	/// 270.
	/// </summary>
	public static void LoadSave(){
		load = true;
		string[] lines = PlayerPrefs.GetString(Diff+"Save").Split('\n');
		string[] linesMixed = PlayerPrefs.GetString(Diff+"MixedAnglesSave").Split('\n');
		for(int i = 0;i<Size;i++){
			string[] items = lines[i].Split(' ');
			string[] itemsMixed = linesMixed[i].Split(' ');
			for(int j = 0;j<Size;j++){
				if(GameField[i,j] == null)
					continue;
				if(items[j].Contains("o")){
					Buttons b = GameObject.Find (i+1 + ""+ (j+1)).GetComponent<Buttons>();
					b.opened = true;
					b.gameObject.GetComponent<Cell>().frame.SetActive(true);
					items[j] = items[j].Remove(items[j].Length-1);
				}
					
				GameFieldMixedAngles[i,j] = int.Parse(itemsMixed[j]);
				GameFieldSave[i,j] = int.Parse(items[j]);
			}
		}
		// The score is the last entry after splitting on newlines.
		LevelScore = int.Parse(lines[lines.Length - 1]);
		GameObject.Find("LevelScoreLabel").GetComponent<UILabel>().text = LevelScore.ToString();
	}

	/// <summary>
	/// Maps LevelString's first number to Diff, Size, LevelScore and LevelMoney, and reads the
	/// level from the second number. For example, "6-12" gives NormalHard, Size 7, score 1000,
	/// money 3 and "7x7*: 12". The default case leaves LevelNumber, score and money unchanged.
	/// </summary>
	private string GetLevelString(){
		string[] arr = LevelString.Split ('-');

		switch (int.Parse (arr [0])) {
		
		case 1: {
			LevelScore = 250;
			LevelMoney = 1;
			Diff = Difficulties.Easy;
			LevelNumber = int.Parse(arr[1]);
			Size = 5;
			return "5x5: "+LevelNumber;
		}
		case 2: {
			LevelMoney = 2;
			LevelScore = 500;
			LevelNumber = int.Parse(arr[1]);
			Size = 7;
			Diff = Difficulties.Normal;
			return "7x7: "+LevelNumber;
		}
		case 3: {
			LevelMoney = 3;
			LevelScore = 1000;
			LevelNumber = int.Parse(arr[1]);
			Size = 9;
			Diff = Difficulties.Hard;
			return "9x9: "+LevelNumber;
		}
		case 4: {
			LevelMoney = 4;
			LevelScore = 1500;
			LevelNumber = int.Parse(arr[1]);
			Size = 9;
			Diff = Difficulties.VeryHard;
			return "9x9*: "+LevelNumber;
		}
		case 5: {
			LevelMoney = 2;
			LevelScore = 500;
			LevelNumber = int.Parse(arr[1]);
			Size = 5;
			Diff = Difficulties.EasyHard;
			return "5x5*: "+LevelNumber;
		}
		case 6: {
			LevelMoney = 3;
			LevelScore = 1000;
			LevelNumber = int.Parse(arr[1]);
			Size = 7;
			Diff = Difficulties.NormalHard;
			return "7x7*: "+LevelNumber;
		}
		case 7: {
			LevelMoney = 1;
			LevelScore = 400;
			LevelNumber = int.Parse(arr[1]);
			Size = 5;
			Diff = Difficulties.EasyInvis;
			return "5x5: "+LevelNumber;
		}
		case 8: {
			LevelMoney = 2;
			LevelScore = 800;
			LevelNumber = int.Parse(arr[1]);
			Size = 7;
			Diff = Difficulties.NormalInvis;
			return "7x7: "+LevelNumber;
		}
		case 9: {
			LevelMoney = 3;
			LevelScore = 1200;
			LevelNumber = int.Parse(arr[1]);
			Size = 9;
			Diff = Difficulties.HardInvis;
			return "9x9: "+LevelNumber;
		}
		case 10: {
			LevelMoney = 1;
			LevelScore = 400;
			LevelNumber = int.Parse(arr[1]);
			Size = 5;
			Diff = Difficulties.EasyGreedy;
			return "5x5: "+LevelNumber;
		}
		default: {
			Size = 5;
			Diff = Difficulties.Easy;
			return "Error";
		}
		}
	}
	
	/// <summary>
	/// Returns (a-1)/2 by counting odd numbers from 3 up to a. For example, 5 stops at i = 5 with c
	/// = 2. The argument must be odd and at least 3.
	/// </summary>
	public static int GetCofOdd(int a){
		int c = 0;
		int i = 1;
		do{
			i += 2;
			c++;
		} while(a != i);
		return c;
	}
	/// <summary>
	/// Returns a-1 by stepping even numbers from 4 up to a. For example, 4 gives 3 and 6 gives 5.
	/// The argument must be even and at least 4.
	/// </summary>
	public static int GetCofEven(int a){
		int c = 1;
		int i = 2;
		do{
			i += 2;
			c += 2;
		}while(a != i);
		return c;
	}
	
	//tutStart
	public void OnStep1(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		GameObject.Find ("Step1").SetActive (false);
		Step2.SetActive (true);
	}
	//tutEnd
	
	public void OnCompleteFinished(){
		StartCoroutine (CoOnCompleteFinished ());
	}
	
	/// <summary>
	/// Counts finished levels. With ads allowed, an interstitial shows after a one-second wait when
	/// three levels have been counted or 2.5 minutes have passed since lastAdTime. Players online
	/// with more than 500 "Turns" may then see the no-ads offer, at most once every three days,
	/// timed by the "AdsSug" timestamp.
	/// </summary>
	public IEnumerator CoOnCompleteFinished(){
		adDone++;
		if (!NoAd && PlayerPrefs.HasKey("FirstAd")) {
			if(adDone >= 3 || lastAdTime.AddMinutes(2).AddSeconds(30) < DateTime.Now){
				yield return new WaitForSeconds(1);
				admob.ShowInterstitial();
				adDone = 0;
				if(Internet && PlayerPrefs.GetInt("Turns") > 500){
					if(!PlayerPrefs.HasKey ("AdsSug") || Convert.ToDateTime(PlayerPrefs.GetString("AdsSug")).AddDays(3) < DateTime.Now){
						FogPanel.SetActive (true);
						AdsPanel.GetComponent<TweenScale>().enabled = true;
						PlayerPrefs.SetString("AdsSug",DateTime.Now.ToString());
					}
				}
			}
			// The banner is shown again whenever ads are allowed, whether or not an interstitial
			// ran.
			if(Admob.bannerView!=null)
				Admob.bannerView.Show();
		}
	}
	
	public static void CheckAchievement(string achName,string valueName,int value,string achId){
		// A first qualifying check stores 1 right away, so this check does not report it again if
		// the platform call fails or the user is offline; Menu.LateAch reports each stored 1 after
		// the next sign-in. A success callback raises the stored value to 2.
		if (!PlayerPrefs.HasKey (achName) && PlayerPrefs.GetInt (valueName) >= value) {
			if(Internet && Social.localUser.authenticated){
				Social.ReportProgress (achId, 100.0f, delegate(bool success) {
					if (success) {
						PlayerPrefs.SetInt (achName, 2);
						Debug.Log ("Ach unlocked!");
					} else {
						Debug.Log ("Ach Fail!");
					} 
				});
			}
			PlayerPrefs.SetInt (achName, 1);
		}
	}
	
	/// <summary>
	/// Same rule as the PlayerPrefs-based overload above, but compares a value the caller passes
	/// in.
	/// </summary>
	public static void CheckAchievement(string achName,int valueCurrent,int value,string achId){
		if (!PlayerPrefs.HasKey (achName) && valueCurrent >= value) {
			if(Internet && Social.localUser.authenticated){
				Social.ReportProgress (achId, 100.0f, delegate(bool success) {
					if (success) {
						PlayerPrefs.SetInt (achName, 2);
						Debug.Log ("Ach unlocked!");
					} else {
						Debug.Log ("Ach Fail!");
					} 
				});
			}
			PlayerPrefs.SetInt (achName, 1);
		}
	}
	
	/// <summary>
	/// Starts the rewarded video through admob.
	/// </summary>
	public void GetReward(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		admob.ShowRewardedVideo ();
	}
	
	/// <summary>
	/// Setting "Rated" stops every later rating prompt in OnLvlComplete.
	/// </summary>
	public void OnRateApp(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		PlayerPrefs.SetInt ("Rated", 1);
		Application.OpenURL ("market://details?id=com.example.connectgame");
		RateApp.transform.localScale = new Vector3 (0, 0);
		FogPanel.SetActive (false);
	}
	/// <summary>
	/// Leaves "Rated" unset, so a later difficulty can prompt again. The per-difficulty "Rate" key
	/// still stops repeats for this one.
	/// </summary>
	public void OnNotNow(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		FogPanel.SetActive (false);
		RateApp.transform.localScale = new Vector3 (0, 0);
	}
	
	/// <summary>
	/// Casts Social.Active to the Google Play Games platform, so that platform must be the active
	/// one.
	/// </summary>
	public void OnLederBoard(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI ("LEADERBOARD_SCORE_ID");
	}
	
	/// <summary>
	/// The goal is the label's current value plus count. Update raises the label one coin at a time
	/// until it gets there.
	/// </summary>
	public void AnimateCoins(int count){
		int current = int.Parse(GameObject.Find("MoneyLabel").GetComponent<UILabel>().text);
		animateCoinsStep = 0.1f;
		animateCoinsGoal = current + count;
		bAnimateCoins = true;
	}

	/// <summary>
	/// Toggles the flag, stores it as 1 or 0 and mirrors the button to match.
	/// </summary>
	public void OnClockwise(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		Clockwise = !Clockwise;
		PlayerPrefs.SetInt("Clockwise",Clockwise ? 1 : 0);
		ClockwiseBtn.transform.localScale = new Vector3(Clockwise ? -0.15f : 0.15f, 0.15f);
	}
	
	/// <summary>
	/// Deletes the save, restores the starting score and closes opened cells. Uncompleted levels
	/// get their original scramble back, while completed ones get new random angles. SaveGame runs
	/// once per cell and rewrites the whole save each time, so the last call holds the full
	/// restored board. bReshuffle then makes DrawField keep these angles and set the out sprites
	/// absolutely.
	/// </summary>
	public void OnReshuffle(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		PlayerPrefs.DeleteKey (Diff + "Save");
		LevelScore = StartLevelScore;
		for(int i = 0;i<Size;i++){
			for(int j = 0;j<Size;j++){
				if(GameField[i,j] == null)
					continue;
				Buttons button = GameObject.Find (i+1 + ""+ (j+1)).GetComponent<Buttons>();
				if(button.opened){
					button.gameObject.GetComponent<Cell>().frame.SetActive(false);
					button.opened = false;
				}
				if(LevelNumber>PlayerPrefs.GetInt(Diff.ToString()+"Done")){
					GameField[i,j].Angle = GameFieldMixedAngles[i,j];
					SaveGame();
				}
				else
					GameField[i,j].Angle = Angles[UnityEngine.Random.Range(0,4)];
			}
		}
		GameObject.Find ("LevelScoreLabel").GetComponent<UILabel> ().text = LevelScore.ToString();
		bReshuffle = true;
		DrawField();
	}
	
	/// <summary>
	/// Closes the ads offer, sets Store.btnNoAdCode to 1, logs an analytics event and starts the
	/// no-ads purchase.
	/// </summary>
	public void AdsDisable(){
		AdsPanel.transform.localScale = new Vector3(0,0);
		FogPanel.SetActive(false);
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		Store.btnNoAdCode = 1;
		GameObject.Find ("GAv4").GetComponent<GoogleAnalyticsV4> ().LogEvent ("IAP", "BuyNoAdsPopup", "NoAdsPopup", 1);
		iap.BuyNonConsumable ();
	}
	
	/// <summary>
	/// Closes the ads offer without buying; CoOnCompleteFinished may offer it again after three
	/// days.
	/// </summary>
	public void AdsNotNow(){
		AdsPanel.transform.localScale = new Vector3(0,0);
		FogPanel.SetActive(false);
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
	}
	
	/// <summary>
	/// Opens an external store page from the AdivinaBanner button.
	/// </summary>
	public void OnAdivina(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.wordgame");
	}

	/// <summary>
	/// Opens the help panel over the fog. OnCloseTip and OnCloseHelp both close it.
	/// </summary>
	public void OnHelp(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		FogPanel.SetActive(true);
		HelpPanel.GetComponent<TweenScale>().PlayForward();
	}
	public void OnCloseHelp(){
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		FogPanel.SetActive(false);
		HelpPanel.GetComponent<TweenScale>().PlayReverse();
	}
	/// <summary>
	/// Records "game" in Shop.reffMenu and shows the loading panel, as OnBack and OnNext do, before
	/// loading the shop scene.
	/// </summary>
	public void OnShop(){
		MainPanel.SetActive (false);
		LoadingPanel.SetActive (true);
		GameObject.Find ("LoadingLabel").GetComponent<UILabel> ().text = Localizations.Strings ["loading"];
		Shop.reffMenu = "game";
		Application.LoadLevel ("shop");
	}
}
