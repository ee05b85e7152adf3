/*
 * Each test seeds PlayerPrefs, launches the player, opens a pack and then checks the stored keys,
 * label texts and panel scales. The seeding has to come before LaunchPlayer so that the launched
 * game sees the values. The test drives the level through the GameTest helpers: Solve, Tap, Hint
 * and Do, which invokes a named handler or a wait step. Printed accumulates logged output, so Ads
 * and the billing check read everything logged so far.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What a level pays and where it leads, the save of an unfinished level, hints, and the game's panels.</summary>
public class ProgressTests : GameTest
{
	[Theory]
	[InlineData (10)]
	[InlineData (250)]
	public void A_replay_adds_only_what_beats_the_best_and_no_coins (int best)
	{
		PlayerPrefs.SetInt ("EasyDone", 1);
		PlayerPrefs.SetInt ("1-1", best);
		PlayerPrefs.SetInt ("Score", 1000);
		LaunchPlayer ();
		OpenLevel ("Easy");
		Solve ();
		// Math.Max keeps the gain from going negative. For example, a level score of 240 gives +0
		// against a best of 250 and +230 against a best of 10.
		int gain = Math.Max (0, Game.LevelScore - best);
		Assert.Equal ("+" + gain, Label ("CompleteScoreLabel"));
		Assert.Equal ("+0", Label ("CompleteMoneyLabel"));
		Assert.Equal (1000 + gain, PlayerPrefs.GetInt ("Score"));
		Assert.Equal (Math.Max (best, Game.LevelScore), PlayerPrefs.GetInt ("1-1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Money"));
		Assert.Equal (1, PlayerPrefs.GetInt ("EasyDone"));
	}

	[Fact]
	public void The_last_level_of_a_size_leads_to_the_next_size_on_next_alone_and_asks_for_a_rating ()
	{
		PlayerPrefs.SetInt ("EasyDone", 1);
		LaunchPlayer ();
		OpenLevel ("Easy", 2);
		Solve ();
		Assert.Equal ("2-1", Game.LevelString);
		Assert.Equal (Difficulties.Normal, Levels.Difficulty);
		// The rating panel is checked only after a one-step wait, not at the instant of the win.
		Do ("wait 1");
		Assert.Equal (1f, Scale ("RateApp"));
		Do ("Game OnNotNow");
		Assert.Equal (0f, Scale ("RateApp"));
		Do ("Game OnNext");
		Assert.Equal (7, Game.Size);
		Assert.Equal (Difficulties.Normal, Game.Diff);
		// Each OnNext after a win moves one level on, and leaving 2-2 for 3-1 raises the board
		// size from 7 to 9.
		foreach (string next in new[] { "2-2", "3-1" }) {
			Solve ();
			Do ("Game OnNext");
			Assert.Equal (next, Game.LevelString);
		}
		Assert.Equal (9, Game.Size);
	}

	[Fact]
	public void The_save_holds_each_row_of_angles_the_opened_tiles_and_the_score ()
	{
		PlayerPrefs.SetInt ("Money", 20);
		LaunchPlayer ();
		OpenLevel ("Easy");
		Tap (0, 1);
		Hint (0, 2);
		// The save has five rows of five space-separated angles plus a final score line, six lines
		// in all.
		string[] lines = PlayerPrefs.GetString ("EasySave").Split ('\n');
		Assert.Equal (6, lines.Length);
		// Field 1 of row 0 is the tapped tile's current angle; field 2 is the hinted tile, written
		// with an "o" after its angle to mark it opened.
		Assert.Equal (Game.GameField [0, 1].Angle + " " + "180o", lines [0].Split (' ') [1] + " " + lines [0].Split (' ') [2]);
		Assert.Equal ("245", lines [5]);
		Assert.All (lines.Take (5), l => Assert.Equal (5, l.Split (' ').Length));
		Assert.Equal (5, PlayerPrefs.GetString ("EasyMixedAnglesSave").Split ('\n').Count (l => l != string.Empty));
	}

	[Fact]
	public void A_broken_save_is_dropped_and_the_level_starts_afresh ()
	{
		// The non-numeric "abc" and the two-row layout both fail to match the save format.
		PlayerPrefs.SetString ("EasySave", "90 abc 90\n0 0");
		LaunchPlayer ();
		OpenLevel ("Easy");
		Assert.False (PlayerPrefs.HasKey ("EasySave"));
		Assert.Equal ("game", Application.loadedLevelName);
		Assert.Equal ("250", Label ("LevelScoreLabel"));
	}

	[Fact]
	public void A_hint_that_wins_the_level_leaves_no_save_for_the_next ()
	{
		PlayerPrefs.SetInt ("Money", 1000);
		LaunchPlayer ();
		OpenLevel ("Easy");
		// The loop walks cells row by row through k/5 and k%5 and skips null cells. It stops once
		// a hint completes the level, so the level must finish before k passes 24.
		for (int k = 0; !Game.complete; k++)
			if (Game.GameField [k / 5, k % 5] != null)
				Hint (k / 5, k % 5);
		Assert.False (PlayerPrefs.HasKey ("EasySave"));
	}

	[Fact]
	public void A_hint_keeps_the_first_scramble_that_a_reshuffle_brings_back ()
	{
		PlayerPrefs.SetInt ("Money", 50);
		LaunchPlayer ();
		OpenLevel ("Easy");
		int first = Game.GameField [2, 2].Angle;
		Hint (2, 2);
		// Row 2, field 2 of the scramble save keeps the angle the tile had before the hint.
		Assert.Equal (first + "", PlayerPrefs.GetString ("EasyMixedAnglesSave").Split ('\n') [2].Split (' ') [2]);
		Do ("Game OnReshuffle");
		Assert.Equal (first, Game.GameField [2, 2].Angle);
	}

	[Fact]
	public void A_finished_level_is_not_saved ()
	{
		PlayerPrefs.SetInt ("EasyDone", 1);
		LaunchPlayer ();
		OpenLevel ("Easy");
		Tap (0, 1);
		Assert.False (PlayerPrefs.HasKey ("EasySave"));
	}

	[Fact]
	public void A_hint_without_the_coins_opens_the_store_instead ()
	{
		// 19 coins is one short of the 20 that let a hint through in the save test.
		PlayerPrefs.SetInt ("Money", 19);
		LaunchPlayer ();
		OpenLevel ("Easy");
		int angle = Game.GameField [0, 2].Angle;
		Hint (0, 2);
		Assert.Equal (1f, Scale ("StorePanel"));
		Assert.Equal (0f, Scale ("TipPanel"));
		Assert.Equal (19, PlayerPrefs.GetInt ("Money"));
		Assert.Equal (angle, Game.GameField [0, 2].Angle);
		Do ("Game OnCloseTip");
		Assert.Equal (0f, Scale ("StorePanel"));
	}

	[Fact]
	public void Close_shuts_the_help_first_then_the_pack_note ()
	{
		LaunchPlayer ();
		OpenLevel ("EasyHard");
		Game game = GameObject.Find ("Game").GetComponent<Game> ();
		Assert.True (game.Step4.activeSelf);
		Do ("Game OnHelp");
		Assert.Equal (1f, Scale ("HelpPanel"));
		// The first close shuts only the help panel; the pack note in Step4 needs a second close.
		Do ("Game OnCloseTip");
		Assert.Equal (0f, Scale ("HelpPanel"));
		Assert.True (game.Step4.activeSelf);
		Do ("Game OnCloseTip");
		Assert.False (game.Step4.activeSelf);
		Assert.False (game.FogPanel.activeSelf);
		Tap (0, 2);
		Assert.Equal ("495", Label ("LevelScoreLabel"));
	}

	[Fact]
	public void Back_from_a_level_returns_to_the_level_list ()
	{
		LaunchPlayer ();
		OpenLevel ("Easy");
		Do ("Game OnBack");
		Assert.Equal ("levels", Application.loadedLevelName);
	}

	[Fact]
	public void An_interstitial_follows_a_win_when_minutes_have_passed_or_on_every_third_win ()
	{
		LaunchPlayer ();
		OpenLevel ("Easy");
		Solve ();
		// Counts are cumulative, since Printed keeps all earlier output. One ad follows the first
		// win, none follows the next two wins, and a second ad follows the fourth.
		Assert.Single (Ads ());
		Do ("Game OnBack");
		Do ("LvlItem(Clone)#2 OnStartLvl");
		Solve ();
		Do ("Game OnNext");
		Solve ();
		Assert.Single (Ads ());
		Do ("Game OnNext");
		Assert.Equal ("2-2", Game.LevelString);
		Solve ();
		Assert.Equal (2, Ads ().Length);
	}

	string[] Ads ()
	{
		// The wait lets an interstitial that is shown after a delay reach the log before it is
		// filtered.
		Do ("wait 2");
		return Printed.Split ('\n').Where (l => l.StartsWith ("[ads] interstitial") && l.EndsWith (" shown")).ToArray ();
	}

	[Fact]
	public void After_the_last_file_of_a_pack_the_next_level_is_its_first_again_and_pays_nothing ()
	{
		LaunchPlayer ();
		OpenLevel ("Hard");
		Solve ();
		int score = PlayerPrefs.GetInt ("Score");
		// OnNext from the pack's last level reloads the game scene at 3-1, unsolved, and leaves
		// the score untouched.
		Do ("Game OnNext");
		Assert.Equal ("game", Application.loadedLevelName);
		Assert.Equal ("3-1", Game.LevelString);
		Assert.False (Game.complete);
		Assert.Equal (score, PlayerPrefs.GetInt ("Score"));
	}

	[Fact]
	public void With_ads_removed_a_win_shows_no_interstitial ()
	{
		PlayerPrefs.SetInt ("NoAd", 1);
		LaunchPlayer ();
		OpenLevel ("Easy");
		Solve ();
		Assert.Empty (Ads ());
	}

	[Fact]
	public void The_remove_ads_offer_comes_after_500_turns_and_goes_to_billing ()
	{
		Web.Body = JobTests.Marker;
		// 501 turns is just past the 500 threshold.
		PlayerPrefs.SetInt ("Turns", 501);
		LaunchPlayer ();
		OpenLevel ("Easy");
		Solve ();
		Do ("wait 2");
		Assert.Equal (1f, Scale ("AdsPanel"));
		Assert.True (PlayerPrefs.HasKey ("AdsSug"));
		Do ("Game AdsDisable");
		// The declined purchase leaves NoAd at 0, so ads stay on.
		Assert.Equal (1, Store.btnNoAdCode);
		Assert.Contains ("[billing] purchase of " + IAP.NO_ADS + " asked: not paid", Printed);
		Assert.Equal (0, PlayerPrefs.GetInt ("NoAd"));
	}
}
