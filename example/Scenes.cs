// The start's stand-in for the engine's scene files: one builder per scene that the scripts load.
// Each makes only the objects the scripts find by name or reach through their public fields, with
// the components those lookups ask for, plus the prefabs and the inspector wiring they expect.
using UnityEngine;

/// <summary>
/// The scripts find objects by name, so each string passed to Make, Label or Sprite here has to
/// match what they look up.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Host.Launch calls this before its first Application.LoadLevel, so every scene name the
	/// scripts load already has its builder.
	/// </summary>
	public static void Register ()
	{
		Player.AddScene ("main", MainScene);
		Player.AddScene ("map", MapScene);
		Player.AddScene ("levels", LevelsScene);
		Player.AddScene ("game", GameScene);
		Player.AddScene ("shop", ShopScene);
	}

	/// <summary>
	/// SetParent with false keeps the new object's local position, rotation and scale. A null
	/// parent leaves the object at the root. An object made inactive is skipped by GameObject.Find
	/// and by Host's FindObjectsOfType lookup until a script activates it.
	/// </summary>
	static GameObject Make (string name, GameObject parent, bool active = true)
	{
		var go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent.transform, false);
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// The text defaults to empty, and Host.Show skips labels with empty text, so such a label
	/// shows up only once a script writes to it.
	/// </summary>
	static UILabel Label (string name, GameObject parent, string text = "")
	{
		UILabel label = Make (name, parent).AddComponent<UILabel> ();
		label.text = text;
		return label;
	}

	static UISprite Sprite (string name, GameObject parent, string spriteName = "")
	{
		UISprite sprite = Make (name, parent).AddComponent<UISprite> ();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A panel that a TweenScale opens: it starts at scale 0.</summary>
	static GameObject Popup (string name, GameObject parent)
	{
		// With scale zero, every label under the panel has a zero lossyScale, so Host's OnScreen
		// leaves it out of show until the tween grows the panel.
		GameObject go = Make (name, parent);
		go.transform.localScale = Vector3.zero;
		TweenScale tween = go.AddComponent<TweenScale> ();
		// TweenScale's own from and to are both one, so without this line playing the tween would
		// change nothing.
		tween.from = Vector3.zero;
		tween.to = Vector3.one;
		tween.duration = 0.3f;
		// Disabled, the tween does not run on the first frame; PlayForward, as in
		// Store.OnShowStore, enables it and scales it from 0 to 1 over 0.3 seconds.
		tween.enabled = false;
		return go;
	}

	static GameObject Loading (GameObject parent)
	{
		// The panel starts inactive, and its label has no text.
		GameObject panel = Make ("LoadingPanel", parent, false);
		Label ("LoadingLabel", panel);
		return panel;
	}

	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	static void Analytics ()
	{
		// This is a root object; MainScene looks it up by name right after calling this.
		Make ("GAv4", null).AddComponent<GoogleAnalyticsV4> ();
	}

	static void MainScene ()
	{
		Make ("Localizations", null).AddComponent<Localizations> ();
		Analytics ();
		GameObject ui = Make ("UI", null);
		Menu menu = Make ("Menu", null).AddComponent<Menu> ();
		// This Find works only because Analytics has just made GAv4 active at the root.
		menu.googleAnalytics = GameObject.Find ("GAv4").GetComponent<GoogleAnalyticsV4> ();

		// The components are added to the prefab object itself, so every copy made from it carries
		// them.
		GameObject admob = Player.Prefab ("Admob");
		menu.AdmobPrefab = admob;
		admob.AddComponent<Admob> ();
		GameObject iap = Player.Prefab ("IAP");
		iap.AddComponent<IAP> ();
		menu.IAPPrefab = iap;
		GameObject sound = Player.Prefab ("Sound");
		// The AudioSource is added because Sound.Play fetches it with GetComponent on each call.
		sound.AddComponent<AudioSource> ();
		Sound sounds = sound.AddComponent<Sound> ();
		sounds.button = Clip ("button");
		sounds.hint = Clip ("hint");
		sounds.coins = Clip ("coins");
		sounds.turn = Clip ("turn");
		sounds.start = Clip ("start");
		sounds.win = Clip ("win");
		sounds.swipe = Clip ("swipe");
		menu.SoundPrefab = sound;
		GameObject music = Player.Prefab ("Music");
		AudioSource source = music.AddComponent<AudioSource> ();
		source.clip = Clip ("music");
		// Music gets the same clip object that the AudioSource plays.
		music.AddComponent<Music> ().music = source.clip;
		menu.MusicPrefab = music;

		menu.MainPanel = Make ("MainPanel", ui);
		Sprite ("logo", menu.MainPanel);
		Make ("VKBtn", menu.MainPanel);
		menu.CoinsBonus = Label ("CoinsBonus", menu.MainPanel, "+20").gameObject;
		menu.LoadingPanel = Loading (ui);
		// FogPanel starts inactive, so nothing is hidden behind the fog when the menu opens.
		menu.FogPanel = Make ("FogPanel", ui, false);
		menu.RatePanel = Popup ("RatePanel", ui);
		menu.rateHeader = Label ("RateHeader", menu.RatePanel);
		menu.rateNotNow = Label ("RateNotNow", menu.RatePanel);
		menu.rateDo = Label ("RateDo", menu.RatePanel);
		menu.AdPanel = Popup ("AdPanel", ui);
		menu.AdText = Label ("AdText", menu.AdPanel);
		menu.AdPlayText = Label ("AdPlayText", menu.AdPanel);
		menu.RbAdPanel = Popup ("RbAdPanel", ui);
		menu.AdRbPlayText = Label ("AdRbPlayText", menu.RbAdPanel);
	}

	static void MapScene ()
	{
		GameObject ui = Make ("UI", null);
		Map map = Make ("Map", null).AddComponent<Map> ();
		map.MainPanel = Make ("MainPanel", ui);
		Label ("ScoreLabel", map.MainPanel);
		Label ("MoneyLabel", map.MainPanel);
		map.LoadingPanel = Loading (ui);

		// Each pack label has a matching Done label. Only GreedyPackage starts with text, so it is
		// the only pack label that show prints before the scripts fill in the others.
		map.PackPanel = Make ("PackPanel", map.MainPanel);
		map.classicPackage = Label ("ClassicPackage", map.PackPanel);
		map.classicl = Label ("ClassicDone", map.PackPanel);
		map.hardPackage = Label ("HardPackage", map.PackPanel);
		map.hardl = Label ("HardPackDone", map.PackPanel);
		map.invisPackage = Label ("InvisPackage", map.PackPanel);
		map.invisl = Label ("InvisDone", map.PackPanel);
		map.greedyPackage = Label ("GreedyPackage", map.PackPanel, "Greedy Pack");
		map.greedyl = Label ("GreedyDone", map.PackPanel);

		map.ClassicPanel = Make ("ClassicPanel", map.MainPanel);
		map.el = Label ("EasyDone", map.ClassicPanel);
		map.nl = Label ("NormalDone", map.ClassicPanel);
		map.hl = Label ("HardDone", map.ClassicPanel);
		map.HardPanel = Make ("HardPanel", map.MainPanel);
		map.ehl = Label ("EasyHardDone", map.HardPanel);
		map.nhl = Label ("NormalHardDone", map.HardPanel);
		map.hhl = Label ("VeryHardDone", map.HardPanel);
		map.InvisPanel = Make ("InvisPanel", map.MainPanel);
		map.ei = Label ("EasyInvisDone", map.InvisPanel);
		map.ni = Label ("NormalInvisDone", map.InvisPanel);
		map.hi = Label ("HardInvisDone", map.InvisPanel);
		// The greedy pack has a single panel label, for its easy level.
		map.GreedyPanel = Make ("GreedyPanel", map.MainPanel);
		map.eg = Label ("EasyGreedyDone", map.GreedyPanel);
	}

	static void LevelsScene ()
	{
		GameObject ui = Make ("UI", null);
		Levels levels = Make ("Levels", null).AddComponent<Levels> ();
		levels.MainPanel = Make ("MainPanel", ui);
		Label ("ScoreLabel", levels.MainPanel);
		Label ("MoneyLabel", levels.MainPanel);
		Label ("Error", levels.MainPanel);
		levels.LoadingPanel = Loading (ui);
		levels.DiffLabel = Label ("DiffLabel", levels.MainPanel).gameObject;
		levels.DiffSprite = Sprite ("DiffSprite", levels.MainPanel);
		levels.PrevButton = Make ("PrevButton", levels.MainPanel);
		levels.NextButton = Make ("NextButton", levels.MainPanel);

		// Five pages side by side, 500 apart; Grids slides by one page at a time.
		GameObject grids = Make ("Grids", levels.MainPanel);
		// The slide tween starts disabled, so Grids stays at its origin until Levels plays it.
		grids.AddComponent<TweenPosition> ().enabled = false;
		// The pages are placed in this order: Grid3 at x = 500, Grid4 at 1000, Grid2 at 1500,
		// Grid1 at 2000 and Grid5 at 2500.
		levels.Grid3 = Page ("Grid3", grids, 1);
		levels.Grid4 = Page ("Grid4", grids, 2);
		levels.Grid2 = Page ("Grid2", grids, 3);
		levels.Grid1 = Page ("Grid1", grids, 4);
		levels.Grid5 = Page ("Grid5", grids, 5);

		GameObject item = Player.Prefab ("LvlItem");
		item.AddComponent<UISprite> ();
		// Host.Call turns away a touch when an object's BoxCollider is disabled, so this collider
		// is what lets a level item take touches.
		item.AddComponent<BoxCollider> ();
		item.AddComponent<UIEventTrigger> ();
		LvlItem lvlItem = item.AddComponent<LvlItem> ();
		Label ("Number", item);
		Sprite ("Lock", item, "lock");
		// The score label starts at "0", and scoreGO is its object, so a script can hide the label
		// as a whole.
		lvlItem.score = Label ("LvlScore", item, "0");
		lvlItem.scoreGO = lvlItem.score.gameObject;
		levels.LvlItemPrefab = item;
	}

	static GameObject Page (string name, GameObject grids, int page)
	{
		GameObject grid = Make (name, grids);
		// For example, page 3 sits at (1500, 0). With Grids at its origin, even page 1 is past
		// Host's |x| <= 400 bound until Grids slides.
		grid.transform.localPosition = new Vector3 (500 * page, 0);
		return grid;
	}

	static void GameScene ()
	{
		Analytics ();
		GameObject ui = Make ("UI", null);
		Game game = Make ("Game", null).AddComponent<Game> ();
		GameObject main = game.MainPanel = Make ("MainPanel", ui);
		game.LoadingPanel = Loading (ui);
		Label ("MoneyLabel", main);
		Label ("LevelScoreLabel", main);
		game.lvlLabel = Label ("LevelLabel", main);
		game.diffLabel = Label ("DiffLabel", main);
		Make ("GameField", main);
		Sprite ("FieldBack", main);
		// These objects start inactive, so the scripts must activate them before a lookup can find
		// them.
		game.F5 = Make ("F5", main, false);
		game.F7 = Make ("F7", main, false);
		game.F9 = Make ("F9", main, false);
		game.ReshuffleBtn = Make ("ReshuffleBtn", main);
		game.ClockwiseBtn = Make ("ClockwiseBtn", main);
		game.ShopBtn = Make ("ShopBtn", main, false);
		game._GetRewardButton = Make ("GetRewardBtn", main);
		game.AdivinaBanner = Make ("AdivinaBanner", main, false);
		game.FogPanel = Make ("FogPanel", main, false);
		// TutPanel keeps only its name. Host.UnderFog lets a cell take touches under the fog when
		// its parent has this name.
		Make ("TutPanel", main);

		Label ("Step1Label", Make ("Step1", main));
		Label ("Step2Label", Make ("Step2", main));
		Label ("Step3Label", Make ("Step3", main));
		game.Step4 = Make ("Step4", main);
		Label ("Step4Label", game.Step4);
		game.StepInvis = Make ("StepInvis", main);
		Label ("Step5Label", game.StepInvis);

		// The complete panel slides in from above; when it stops, the game runs its end of level.
		GameObject complete = Make ("CompletePanel", main);
		// y = 1000 is past Host's |y| <= 700 bound, so the panel's labels stay out of show until
		// the slide brings them to the origin.
		complete.transform.localPosition = new Vector3 (0, 1000);
		TweenPosition slide = complete.AddComponent<TweenPosition> ();
		// Vector3 is a struct, so from keeps (0, 1000) even after the transform moves.
		slide.from = complete.transform.localPosition;
		slide.to = Vector3.zero;
		slide.duration = 0.5f;
		slide.enabled = false;
		// onFinished runs after the tween reaches its end and disables itself. That happens at
		// factor 1 when the slide plays forward, and at 0 when it plays in reverse.
		EventDelegate.Add (slide.onFinished, game.OnCompleteFinished);
		Label ("CompleteLabel", complete);
		Label ("CompleteScoreLabel", complete);
		Label ("CompleteMoneyLabel", complete);
		Make ("NextBtn", complete);

		// TipPanel is not kept in a field, so the scripts can reach it only by name.
		Label ("TipLabel", Popup ("TipPanel", main));
		game.TutTipPanel = Popup ("TutTipPanel", main);
		Label ("TutTipLabel", game.TutTipPanel);
		game.HelpPanel = Popup ("HelpPanel", main);
		game.help1 = Label ("Help1", game.HelpPanel);
		game.help2 = Label ("Help2", game.HelpPanel);
		game.help3 = Label ("Help3", game.HelpPanel);
		game.RateApp = Popup ("RateApp", main);
		game.rateHeader = Label ("RateHeader", game.RateApp);
		game.rateNotNow = Label ("RateNotNow", game.RateApp);
		game.rateDo = Label ("RateDo", game.RateApp);
		game.AdsPanel = Popup ("AdsPanel", main);
		game.adsHeader = Label ("AdsHeader", game.AdsPanel);
		game.adsNotNow = Label ("AdsNotNow", game.AdsPanel);
		game.adsDo = Label ("AdsDo", game.AdsPanel);
		StorePanel (main);

		game.CellPrefab = Cell ();
		game.houseAtlas = Player.Prefab ("HouseAtlas").AddComponent<UIAtlas> ();
	}

	/// <summary>A board cell: its press starts a hold (Buttons.OnPressEl), its tap turns it.</summary>
	static GameObject Cell ()
	{
		GameObject cellGo = Player.Prefab ("Cell");
		// At scale 0.2, every child of the cell has a lossyScale of 0.2 times its own.
		cellGo.transform.localScale = new Vector3 (0.2f, 0.2f);
		cellGo.AddComponent<UIWidget> ();
		cellGo.AddComponent<BoxCollider> ();
		Buttons buttons = cellGo.AddComponent<Buttons> ();
		Cell cell = cellGo.AddComponent<Cell> ();
		// The delegate targets the prefab's Buttons. EventDelegate.CopyFor points it at the copy's
		// Buttons when the prefab is copied.
		EventDelegate.Add (cellGo.AddComponent<UIEventTrigger> ().onPress, buttons.OnPressEl);
		cell.sprite = Sprite ("Item", cellGo);
		// Host.Tile prints "." for a cell whose sprite is disabled, so a fresh cell reads as
		// empty.
		cell.sprite.enabled = false;
		cell.sprite.gameObject.AddComponent<TweenScale> ().enabled = false;
		// crossEl is a child of the sprite and starts inactive. Tile checks crossEl.activeSelf
		// before anything else.
		cell.crossEl = Make ("crossEl", cell.sprite.gameObject, false);
		cell.cross1 = Sprite ("cross1", cell.crossEl).gameObject;
		cell.cross2 = Sprite ("cross2", cell.crossEl).gameObject;
		// The four outs face 0, 90, 180 and 270 degrees. When any of them is enabled, Tile reports
		// out1's angle rather than the sprite's.
		cell.out1 = Out ("out1", cellGo, 0);
		cell.out2 = Out ("out2", cellGo, 90);
		cell.out3 = Out ("out3", cellGo, 180);
		cell.out4 = Out ("out4", cellGo, 270);
		cell.frame = Sprite ("frame", cellGo, "frame").gameObject;
		cell.frame.SetActive (false);
		return cellGo;
	}

	static GameObject Out (string name, GameObject cell, float angle)
	{
		UISprite sprite = Sprite (name, cell);
		sprite.enabled = false;
		// For example, out3 gets a z angle of 180.
		sprite.transform.localEulerAngles = new Vector3 (0, 0, angle);
		return sprite.gameObject;
	}

	static Store StorePanel (GameObject parent)
	{
		GameObject panel = Popup ("StorePanel", parent);
		for (int i = 1; i <= 4; i++)
			Sprite ("item" + i, panel, "coins" + i);
		// Only item5 gets a BoxCollider; items 1 to 4 have none.
		Sprite ("item5", panel, "noads").gameObject.AddComponent<BoxCollider> ();
		Label ("NoAdLabel", panel, "No ads");
		// Store goes on the panel itself, where OnShowStore's GetComponent finds the TweenScale
		// that Popup added. GameScene drops the returned Store, while ShopScene keeps it in
		// shop.store.
		return panel.AddComponent<Store> ();
	}

	static void ShopScene ()
	{
		Analytics ();
		GameObject ui = Make ("UI", null);
		Shop shop = Make ("Shop", null).AddComponent<Shop> ();
		Label ("MoneyLabel", ui);
		// The array length is HOUS_COUNT, 9, so houses run from house0 to house8.
		shop.houses = new House[Shop.HOUS_COUNT];
		for (int i = 0; i < shop.houses.Length; i++) {
			GameObject go = Make ("house" + i, ui);
			House house = shop.houses [i] = go.AddComponent<House> ();
			house.name = go.name;
			house.houseSprite = Sprite ("house", go, "h" + i);
			// Only house0 starts owned: it is white, with no lock and no price showing. Every
			// other house is gray and locked, with its price object active.
			house.houseSprite.color = i == 0 ? Color.white : Color.gray;
			house.lockSprite = Sprite ("lock", go, "lock");
			house.lockSprite.enabled = i != 0;
			house.checkSprite = Sprite ("check", go, "check");
			house.priceSprite = Sprite ("price", go, "price");
			house.priceSprite.gameObject.SetActive (i != 0);
		}
		shop.store = StorePanel (ui);
	}
}
