using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One short test for each job the game offers, through the scenes as the start builds them.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// The internet check looks for this text in the page it fetches. GameTest serves
	/// "&lt;html&gt;no marker&lt;/html&gt;" by default.
	/// </summary>
	public const string Marker = "<html itemscope itemtype=\"http://schema.org/WebPage\">";

	[Fact]
	public void Launch_opens_the_menu_with_saved_defaults_and_keeps_its_service_objects ()
	{
		Launch ();
		Assert.Equal ("main", Application.loadedLevelName);
		// These are the saved values a fresh install gets from its first launch.
		Assert.Equal ("house0", PlayerPrefs.GetString ("CurrentHouse"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LastVisitCount"));
		Assert.Equal ("connect_en", GameObject.Find ("logo").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("Do  you like the game? Rate it!", Label ("RateHeader"));
		Assert.False (Music.Source.mute);
		// With the default page the game is offline, and no ad line is printed.
		Assert.DoesNotContain ("[ads]", Printed);
		Do ("Menu OnPlay");
		// Each of these objects must survive the change from main to the map scene.
		foreach (string kept in new[] { "Sound", "Music", "IAP(Clone)", "Admob(Clone)" })
			Assert.NotNull (GameObject.Find (kept));
	}

	[Theory]
	[InlineData (Marker, true)]
	[InlineData ("<html><head><title>Sign in to the network</title>", false)]
	public void The_internet_check_needs_the_page_marker (string page, bool internet)
	{
		// Every request goes to the local Page. A sign-in page without the marker counts as no
		// internet, even though the request succeeds.
		Web.Body = page;
		Launch ();
		Assert.True (Game.InternetChecked);
		Assert.Equal (internet, Game.Internet);
		Assert.Contains ("GET http://google.com/", Web.Requests);
	}

	[Fact]
	public void Sharing_pays_20_coins_once_on_return ()
	{
		Launch ();
		Do ("Menu OnShare");
		// The second return from pause must not pay again: the total is 20, not 40.
		Do ("Menu OnApplicationPause false");
		Do ("Menu OnApplicationPause false");
		Assert.Equal (20, PlayerPrefs.GetInt ("Money"));
		Assert.Null (GameObject.Find ("CoinsBonus"));
		Assert.Contains ("[java] com.example.connectgame.NativeFeatures.ShowToast(+20, False)", Printed);
	}

	[Fact]
	public void Signing_in_reports_the_achievements_earned_offline ()
	{
		// 1 marks an achievement earned offline. Signing in at launch reports it, and the saved
		// value becomes 2.
		PlayerPrefs.SetInt ("AchMoney", 1);
		Launch ();
		Assert.True (Social.localUser.authenticated);
		Assert.Equal (2, PlayerPrefs.GetInt ("AchMoney"));
	}

	[Fact]
	public void The_map_counts_progress_remembers_the_pack_and_goes_back_in_two_steps ()
	{
		PlayerPrefs.SetInt ("EasyDone", 2);
		PlayerPrefs.SetInt ("EasyHardDone", 1);
		LaunchPlayer ();
		Do ("Menu OnPlay");
		// "2/375" comes from EasyDone = 2, and "1/225" from EasyHardDone = 1.
		Assert.Equal ("2/375", Label ("ClassicDone"));
		Assert.Equal ("1/225", Label ("HardPackDone"));
		Do ("Map OnClassicPack");
		Assert.Equal ("2/125", Label ("EasyDone"));
		Do ("Map OnEasy");
		Assert.Equal ("levels", Application.loadedLevelName);
		// Back goes from the level list to the map's classic panel, then to the pack panel, and
		// only a third back reaches the menu.
		Do ("Levels OnBack");
		Assert.NotNull (GameObject.Find ("ClassicPanel"));
		Do ("Map OnBack");
		Assert.NotNull (GameObject.Find ("PackPanel"));
		Do ("Map OnBack");
		Assert.Equal ("main", Application.loadedLevelName);
	}

	[Fact]
	public void The_level_list_shows_saved_scores_and_starts_the_chosen_level ()
	{
		PlayerPrefs.SetInt ("EasyDone", 1);
		// A level's best score is saved under its name. With one level done the list shows two
		// items: the done one with its score, and the next with the current-level sprite.
		PlayerPrefs.SetInt ("1-1", 230);
		LaunchPlayer ();
		Do ("Menu OnPlay");
		Do ("Map OnEasy");
		LvlItem[] items = Object.FindObjectsOfType<LvlItem> ();
		Assert.Equal (new[] { "1-1", "1-2" }, items.Select (i => i.Name));
		Assert.Equal ("230", items [0].score.text);
		Assert.True (items [0].scoreGO.activeSelf);
		Assert.Equal ("lvl_coal_power_current@1x", items [1].GetComponent<UISprite> ().spriteName);
		Do ("LvlItem(Clone)#2 OnStartLvl");
		Assert.Equal ("game", Application.loadedLevelName);
		Assert.Equal (2, Game.LevelNumber);
	}

	[Fact]
	public void The_tutorial_pays_20_coins_after_its_taps_and_free_hint_then_opens_the_map ()
	{
		StartTutorial ();
		// A hold on "32" (row 2, column 1), then one waited second, opens the tutorial's tip
		// panel. The tip costs nothing: money is still 0 until the win pays 20.
		Do ("32 OnPress true");
		Do ("wait 1");
		Assert.True (Scale ("TutTipPanel") > 0);
		Do ("Game OnUseTip");
		Assert.False (Game.complete);
		Tap (4, 4);
		Assert.True (Game.complete);
		Assert.Equal (20, PlayerPrefs.GetInt ("Money"));
		Assert.Equal ("+20", Label ("CompleteMoneyLabel"));
		Do ("Game OnNext");
		Assert.Equal ("map", Application.loadedLevelName);
	}

	[Fact]
	public void A_level_solved_by_taps_pays_its_score_and_coins_and_leads_to_the_next ()
	{
		LaunchPlayer ();
		OpenLevel ("Easy");
		int taps = Solve ();
		Assert.True (Game.complete);
		// The score is 250 less 5 per tap, saved for the level and as the total. For example, 6
		// taps give 220. A won Easy level pays 1 coin and counts one level done.
		Assert.Equal (250 - 5 * taps, PlayerPrefs.GetInt ("1-1"));
		Assert.Equal (250 - 5 * taps, PlayerPrefs.GetInt ("Score"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Money"));
		Assert.Equal (1, PlayerPrefs.GetInt ("EasyDone"));
		Do ("Game OnNext");
		Assert.Equal (2, Game.LevelNumber);
	}

	[Fact]
	public void An_unfinished_level_is_saved_and_resumed ()
	{
		LaunchPlayer ();
		OpenLevel ("Easy");
		Tap (0, 2);
		int turned = Game.GameField [0, 2].Angle;
		Do ("Game OnBack");
		// Game OnBack leads to the level list, and starting the first item again resumes the tile
		// as it was left.
		Do ("LvlItem(Clone) OnStartLvl");
		Assert.Equal (turned, Game.GameField [0, 2].Angle);
		// The score after the one tap (250 - 5) is kept with the board.
		Assert.Equal ("245", Label ("LevelScoreLabel"));
	}

	[Fact]
	public void A_held_tile_opens_the_hint_which_sets_it_for_20_coins_and_the_tenth_is_reported_online ()
	{
		Web.Body = Marker;
		// 25 coins pay the 20-coin hint and leave 5. TipsUsed 9 makes this the tenth hint. Its
		// report needs the marker page, and on success AchTips becomes 2.
		PlayerPrefs.SetInt ("Money", 25);
		PlayerPrefs.SetInt ("TipsUsed", 9);
		LaunchPlayer ();
		OpenLevel ("Easy");
		Do ("13 OnPress true");
		Do ("wait 1");
		Assert.True (Scale ("TipPanel") > 0);
		Do ("Game OnUseTip");
		Assert.Equal (5, PlayerPrefs.GetInt ("Money"));
		// The hint sets tile "13" (row 0, column 2) to 180 and marks its button as opened.
		Assert.Equal (180, Game.GameField [0, 2].Angle);
		Assert.True (GameObject.Find ("13").GetComponent<Buttons> ().opened);
		Assert.Equal (2, PlayerPrefs.GetInt ("AchTips"));
	}

	[Fact]
	public void Reshuffle_brings_back_the_first_scramble_and_score ()
	{
		LaunchPlayer ();
		OpenLevel ("Easy");
		int first = Game.GameField [0, 2].Angle;
		Tap (0, 2);
		// Reshuffle restores the angles the level first showed and resets the score to 250.
		Do ("Game OnReshuffle");
		Assert.Equal (first, Game.GameField [0, 2].Angle);
		Assert.Equal ("250", Label ("LevelScoreLabel"));
	}

	[Fact]
	public void A_win_shows_an_interstitial_and_the_rewarded_video_pays_5_coins ()
	{
		// Ads need the marker page. The win shows an interstitial, and the rewarded video adds 5
		// coins to the 1 the win paid. The key "1-1v" records that the video was used, and its
		// button is hidden.
		Web.Body = Marker;
		LaunchPlayer ();
		OpenLevel ("Easy");
		Solve ();
		Assert.Contains ("[ads] interstitial", Printed);
		Do ("Game GetReward");
		Assert.Equal (1 + 5, PlayerPrefs.GetInt ("Money"));
		Assert.True (PlayerPrefs.HasKey ("1-1v"));
		Assert.False (Game.GetRewardButton.activeSelf);
	}

	[Fact]
	public void A_house_bought_in_the_shop_is_drawn_on_the_board ()
	{
		// house2 costs 100, so 150 coins leave 50. Its tiles then start with "h2", as on "11", the
		// tile at row 0, column 0.
		PlayerPrefs.SetInt ("Money", 150);
		LaunchPlayer ();
		Do ("Menu OnShop");
		Do ("house2 OnBuy");
		Assert.Equal (50, PlayerPrefs.GetInt ("Money"));
		Assert.Equal ("house2", PlayerPrefs.GetString ("CurrentHouse"));
		Do ("Shop OnBack");
		OpenLevel ("Easy");
		Assert.StartsWith ("h2", GameObject.Find ("11").GetComponent<Cell> ().sprite.spriteName);
	}

	[Fact]
	public void The_store_goes_to_billing_which_answers_unpaid_and_a_paid_pack_gives_coins ()
	{
		LaunchPlayer ();
		Do ("Menu OnShop");
		Do ("house1 OnBuy");
		Do ("StorePanel OnItem1");
		Assert.Contains ("OnPurchaseFailed: FAIL. Product: '" + IAP.coins50 + "'", Printed);
		Assert.Equal (0, PlayerPrefs.GetInt ("Money"));
		Game.iap.ProcessPurchase (new PurchaseEventArgs (IAP.m_StoreController.products.WithID (IAP.coins50)));
		Assert.Equal (200, PlayerPrefs.GetInt ("Money"));
		Assert.Equal ("200", Label ("MoneyLabel"));
	}

	[Theory]
	[InlineData ("en-US", "connect_en")]
	[InlineData ("uk-UA", "connect_ua")]
	[InlineData ("ru-RU", "connect_ru")]
	[InlineData ("pl-PL", "connect_pl")]
	[InlineData ("es-ES", "connect_es")]
	[InlineData ("pt-BR", "connect_es")]
	public void The_menu_speaks_the_phone_language_on_data_saved_in_english (string culture, string logo)
	{
		// The first launch saves data under en-US, including dates. The second launch, in the
		// target culture, must still read that data.
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo ("en-US");
		Launch ();
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo (culture);
		Launch ();
		Localizations texts = GameObject.Find ("Localizations").GetComponent<Localizations> ();
		// The table is chosen by the culture's two-letter prefix, so "uk" selects the UA table.
		// pt-BR gets the Portuguese texts but, as the data shows, the Spanish logo.
		var table = new[] { texts.StringsEN, texts.StringsUA, texts.StringsRU, texts.StringsPL, texts.StringsES, texts.StringsPT } [new[] { "en", "uk", "ru", "pl", "es", "pt" }.ToList ().IndexOf (culture.Substring (0, 2))];
		Assert.Same (table, Localizations.Strings);
		Assert.Equal (table ["rateHeader"], Label ("RateHeader"));
		Assert.Equal (logo, GameObject.Find ("logo").GetComponent<UISprite> ().spriteName);
	}
}
