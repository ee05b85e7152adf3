using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The menu's rules, the map and level list, the shop and the store.</summary>
public class MenuTests : GameTest
{
	[Theory]
	[InlineData (0, 4, 4)]
	[InlineData (1, 4, 5)]
	[InlineData (3, 4, 1)]
	public void The_visit_streak_holds_on_the_same_day_grows_the_next_and_restarts_after_a_gap (int daysAgo, int count, int expected)
	{
		// Dates are saved as short date strings in the invariant culture GameTest sets. A visit 0
		// days ago keeps 4. One day ago makes 5, which earns AchVisits. Three days ago restarts at
		// 1.
		PlayerPrefs.SetString ("LastVisit", DateTime.Now.AddDays (-daysAgo).ToShortDateString ());
		PlayerPrefs.SetInt ("LastVisitCount", count);
		Launch ();
		Assert.Equal (expected, PlayerPrefs.GetInt ("LastVisitCount"));
		Assert.Equal (expected >= 5, PlayerPrefs.HasKey ("AchVisits"));
		Assert.Equal (DateTime.Now.ToShortDateString (), PlayerPrefs.GetString ("LastVisit"));
	}

	[Theory]
	[InlineData (3, 1f)]
	[InlineData (1, 0f)]
	public void The_rate_prompt_comes_after_a_game_past_500_turns_at_most_every_two_days (int daysSinceAsked, float scale)
	{
		// 501 turns is past the 500 the prompt needs. Both promo dates are set to now so that no
		// promo panel comes up at launch.
		PlayerPrefs.SetInt ("Turns", 501);
		PlayerPrefs.SetString ("RateSug", DateTime.Now.AddDays (-daysSinceAsked).ToString ());
		PlayerPrefs.SetString ("AdDate", DateTime.Now.ToString ());
		PlayerPrefs.SetString ("AdRbDate", DateTime.Now.ToString ());
		LaunchPlayer ();
		Assert.Equal (0f, Scale ("RatePanel"));
		OpenLevel ("Easy");
		Do ("Game OnBack");
		Do ("Levels OnBack");
		Do ("Map OnBack");
		// The prompt comes up on the way back from a game to the menu, and only if it was last
		// asked at least two days ago. Asked 3 days ago it shows at scale 1; asked 1 day ago it
		// stays at 0. "Not now" hides it without saving Rated.
		Assert.Equal (scale, Scale ("RatePanel"));
		Do ("Menu OnNotNow");
		Assert.Equal (0f, Scale ("RatePanel"));
		Assert.False (PlayerPrefs.HasKey ("Rated"));
	}

	[Theory]
	[InlineData (4, 4, "AdPanel", "RbAdPanel")]
	[InlineData (1, 4, "RbAdPanel", "AdPanel")]
	public void A_promo_panel_shows_past_250_turns_each_at_most_every_three_days (int adDaysAgo, int rbDaysAgo, string shown, string hidden)
	{
		// 251 turns is past 250. When both panels are due (4 days each), AdPanel is the one shown.
		// With the ad 1 day old, RbAdPanel shows instead.
		PlayerPrefs.SetInt ("Turns", 251);
		PlayerPrefs.SetString ("AdDate", DateTime.Now.AddDays (-adDaysAgo).ToString ());
		PlayerPrefs.SetString ("AdRbDate", DateTime.Now.AddDays (-rbDaysAgo).ToString ());
		Launch ();
		Assert.Equal (1f, Scale (shown));
		Assert.Null (GameObject.Find (hidden));
		// Tapping the panel opens a market page and moves that panel's date more than 300 days
		// ahead, so the panel does not return.
		Do ("Menu On" + (shown == "AdPanel" ? "Ad" : "RbAd"));
		Assert.Null (GameObject.Find (shown));
		Assert.Contains ("[open] market://", Printed);
		Assert.True (Convert.ToDateTime (PlayerPrefs.GetString (shown == "AdPanel" ? "AdDate" : "AdRbDate")) > DateTime.Now.AddDays (300));
	}

	[Fact]
	public void No_promo_panel_shows_when_both_were_shown_lately ()
	{
		PlayerPrefs.SetInt ("Turns", 251);
		PlayerPrefs.SetString ("AdDate", DateTime.Now.AddDays (-1).ToString ());
		PlayerPrefs.SetString ("AdRbDate", DateTime.Now.AddDays (-1).ToString ());
		Launch ();
		Assert.Null (GameObject.Find ("AdPanel"));
		Assert.Null (GameObject.Find ("RbAdPanel"));
	}

	[Fact]
	public void Play_goes_to_the_map_once_the_tutorial_is_done_and_settings_are_not_in_this_build ()
	{
		LaunchPlayer ();
		// The build has no settings scene, so the loader prints an error and the menu stays.
		Do ("Menu OnSettings");
		Assert.Contains ("Scene 'settings' couldn't be loaded", Printed);
		Assert.Equal ("main", Application.loadedLevelName);
		Do ("Menu OnPlay");
		Assert.Equal ("map", Application.loadedLevelName);
	}

	[Fact]
	public void Rating_the_app_opens_its_page_and_is_remembered ()
	{
		Launch ();
		Do ("Menu OnRateApp");
		Assert.Equal (1, PlayerPrefs.GetInt ("Rated"));
		Assert.Contains ("[open] market://details?id=", Printed);
	}

	[Theory]
	[InlineData (0, true)]
	[InlineData (1, false)]
	public void The_menu_asks_for_ads_after_the_first_level_unless_they_are_removed (int noAd, bool ads)
	{
		// FirstAd = 1 means the first level is behind. With NoAd 0 the banner is shown and an
		// interstitial is requested; with NoAd 1 neither happens. In neither case is the banner
		// hidden.
		PlayerPrefs.SetInt ("FirstAd", 1);
		PlayerPrefs.SetInt ("NoAd", noAd);
		Launch ();
		Assert.Equal (ads, Printed.Contains ("[ads] banner YOUR_ANDROID_BANNER_AD_UNIT_ID shown"));
		Assert.DoesNotContain ("hidden", Printed);
		Assert.Equal (ads, Printed.Contains ("RequestInterstitial"));
	}

	[Fact]
	public void Music_stays_muted_when_turned_off ()
	{
		PlayerPrefs.SetInt ("Music", 0);
		Launch ();
		Assert.True (Music.Source.mute);
	}

	[Fact]
	public void Restoring_progress_acts_only_on_a_top_score_above_200000 ()
	{
		Launch ();
		Social.ReportScore (150000, "LEADERBOARD_SCORE_ID", ok => { });
		Do ("Menu RestoreProgress");
		Assert.DoesNotContain ("googleapis", Web.Requests);
		Social.ReportScore (250000, "LEADERBOARD_SCORE_ID", ok => { });
		Do ("Menu RestoreProgress");
		Assert.Contains ("CONNECT www.googleapis.com:443", Web.Requests);
		Assert.Contains ("WWW Error", Printed);
	}

	[Fact]
	public void Every_leaderboard_shows_the_score_a_won_level_posted ()
	{
		LaunchPlayer ();
		OpenLevel ("Easy");
		Solve ();
		// The game, level list and map each print this line once, so it appears 3 times.
		// OnLederBoard is the handler's name as spelled.
		string board = "[games] leaderboard LEADERBOARD_SCORE_ID: local-player " + PlayerPrefs.GetInt ("Score");
		Do ("Game OnLederBoard");
		Do ("Game OnBack");
		Do ("Levels OnLederBoard");
		Do ("Levels OnBack");
		Do ("Map OnLederBoard");
		Assert.Equal (3, Printed.Split ('\n').Count (l => l == board));
	}

	[Fact]
	public void Every_language_has_every_text_the_scripts_read ()
	{
		Launch ();
		Localizations texts = GameObject.Find ("Localizations").GetComponent<Localizations> ();
		// These are the keys the scripts read. Every language table must hold each one, and the
		// English share text must carry the store URL.
		string[] read = { "adTurnedOff", "adplaytext", "adsDo", "adsHeader", "adtext", "classicPackage", "diff", "hardAbout", "hardPackage", "help1", "help2", "help3", "invisAbout",
			"invisPackage", "loading", "lvl", "lvlComplete", "name", "rateDo", "rateHeader", "rateNotNow", "shareText", "tipAbout", "tutStep1", "tutStep2", "tutStep3", "tutTipAbout" };
		foreach (var table in new[] { texts.StringsEN, texts.StringsUA, texts.StringsRU, texts.StringsPL, texts.StringsES, texts.StringsPT })
			Assert.DoesNotContain (read, key => !table.ContainsKey (key));
		Assert.Contains (GameSettings.playStoreURL, texts.StringsEN ["shareText"]);
	}

	[Fact]
	public void A_locked_level_takes_no_touch ()
	{
		LaunchPlayer ();
		Do ("Menu OnPlay");
		Do ("Map OnEasy");
		// On a fresh install only level 1 is open. The second item's lock sprite (its second
		// UISprite) is on, it shows no score, and a press gets only the "takes no touch" answer. A
		// press on item 1 starts "1-1".
		LvlItem locked = UnityEngine.Object.FindObjectsOfType<LvlItem> () [1];
		Assert.True (locked.GetComponentsInChildren<UISprite> () [1].enabled);
		Assert.False (locked.scoreGO.activeSelf);
		Assert.Equal ("LvlItem(Clone)#2 takes no touch now\n", Do ("LvlItem(Clone)#2 OnPress false"));
		Do ("LvlItem(Clone)#1 OnPress false");
		Assert.Equal ("1-1", Game.LevelString);
	}

	[Fact]
	public void The_level_list_opens_on_the_page_of_the_next_level_and_pages_both_ways ()
	{
		// With 30 Easy levels done, the list opens at x = -1000, two pages of 500 from the start.
		// Prev moves to -500, and PrevButton is then not found; Next returns to -1000 and
		// PrevButton is found again.
		PlayerPrefs.SetInt ("EasyDone", 30);
		LaunchPlayer ();
		Do ("Menu OnPlay");
		Do ("Map OnEasy");
		Transform grids = GameObject.Find ("Grids").transform;
		Assert.Equal (-1000f, grids.localPosition.x);
		Do ("Levels OnPrev");
		Assert.Equal (-500f, grids.localPosition.x);
		Assert.Null (GameObject.Find ("PrevButton"));
		Do ("Levels OnNext");
		Assert.Equal (-1000f, grids.localPosition.x);
		Assert.NotNull (GameObject.Find ("PrevButton"));
	}

	[Fact]
	public void A_house_too_dear_opens_the_store_and_an_owned_house_is_chosen ()
	{
		// 99 coins and a saved house3 give two opened houses: house0 and house3. house1 is too
		// dear, so it opens the store and takes nothing. The owned house3 is chosen at no cost,
		// and its check mark replaces house0's.
		PlayerPrefs.SetInt ("Money", 99);
		PlayerPrefs.SetInt ("house3", 1);
		LaunchPlayer ();
		Do ("Menu OnShop");
		Assert.Equal (2, Shop.openedHousCount);
		House[] houses = Shop.instance.houses;
		Assert.False (houses [3].lockSprite.enabled);
		Assert.True (houses [1].lockSprite.enabled);
		Do ("house1 OnBuy");
		Assert.Equal (1f, Scale ("StorePanel"));
		Assert.Equal (99, PlayerPrefs.GetInt ("Money"));
		Do ("house3 OnBuy");
		Assert.Equal ("house3", PlayerPrefs.GetString ("CurrentHouse"));
		Assert.True (houses [3].checkSprite.enabled);
		Assert.False (houses [0].checkSprite.enabled);
		Do ("Shop OnBack");
		Assert.Equal ("main", Application.loadedLevelName);
	}

	[Fact]
	public void The_shop_opened_from_a_level_returns_to_the_next_level ()
	{
		// After a win, the shop's back button goes to the next level rather than to the menu.
		LaunchPlayer ();
		OpenLevel ("Easy");
		Solve ();
		Do ("Game OnShop");
		Assert.Equal ("shop", Application.loadedLevelName);
		Do ("Shop OnBack");
		Assert.Equal ("game", Application.loadedLevelName);
		Assert.Equal (2, Game.LevelNumber);
	}

	[Theory]
	[InlineData ("coins50", 200)]
	[InlineData ("coins200", 440)]
	[InlineData ("coins500", 960)]
	[InlineData ("coins1000", 2080)]
	public void Each_paid_coin_pack_gives_its_coins (string pack, int coins)
	{
		LaunchPlayer ();
		Do ("Menu OnShop");
		// The product id is read from IAP's field named after the pack, so each case pays that
		// product's coins.
		string id = (string)typeof(IAP).GetField (pack).GetValue (null);
		Game.iap.ProcessPurchase (new PurchaseEventArgs (IAP.m_StoreController.products.WithID (id)));
		Assert.Equal (coins, PlayerPrefs.GetInt ("Money"));
		Assert.True (Store.CoinsBuyed);
	}

	[Fact]
	public void Paid_no_ads_turns_the_ads_off_and_hides_the_banner ()
	{
		// Item 5 only sends the request to billing, which fails: NoAd stays 0 and btnNoAdCode is
		// 0. The direct purchase then sets NoAd, destroys the banner, greys item 5 and logs the
		// analytics event.
		PlayerPrefs.SetInt ("FirstAd", 1);
		LaunchPlayer ();
		Do ("Menu OnShop");
		Do ("StorePanel OnItem5");
		Assert.Equal (0, Store.btnNoAdCode);
		Assert.Equal (0, PlayerPrefs.GetInt ("NoAd"));
		Game.iap.ProcessPurchase (new PurchaseEventArgs (IAP.m_StoreController.products.WithID (IAP.NO_ADS)));
		Assert.Equal (1, PlayerPrefs.GetInt ("NoAd"));
		Assert.True (Game.NoAd);
		Assert.Equal (Localizations.Strings ["adTurnedOff"], Label ("NoAdLabel"));
		Assert.Equal ("noads_disabled", GameObject.Find ("item5").GetComponent<UISprite> ().spriteName);
		Assert.Contains ("[ads] banner YOUR_ANDROID_BANNER_AD_UNIT_ID destroyed", Printed);
		Assert.Contains ("[analytics] event IAP / NoAds activated / store / 1", Printed);
	}

	[Fact]
	public void Restoring_purchases_is_left_to_the_store_on_android ()
	{
		LaunchPlayer ();
		Do ("IAP(Clone) RestorePurchases");
		Assert.Contains ("RestorePurchases FAIL. Not supported on this platform. Current = Android", Printed);
	}
}
