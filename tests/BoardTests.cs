/*
 * Checks the level files and the rules of power on the board by playing the game as a player
 * would. GameTest's launch and OpenLevel reach a level through the menu, and Tap turns one tile.
 * Solve and SolveBut keep tapping until tiles match their angles in the level file. Most tests
 * then read Game's statics (GameField, GameFieldAngles, complete) and the sprites of the tile
 * objects, which are named by row and column counted from one, so "14" is row 0, column 3. One
 * test builds a tile with no scene at all, and one writes its own level file for the length of the
 * test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level files, and how power runs on the board: tile kinds, crosses, edges, invisible tiles.</summary>
public class BoardTests : GameTest
{
	/// <summary>Turns one straight tile across its line, then every other tile to its file angle.</summary>
	void SolveBut (int row, int column)
	{
		// A straight tile looks the same after a half turn, so angles are compared modulo 180. If
		// it already lies along its file line, for example file 90 and tile 270 (both 90 modulo
		// 180), one tap of +90 sets it across the line and breaks the path there.
		if (Game.GameField [row, column].Angle % 180 == Game.GameFieldAngles [row, column] % 180)
			Tap (row, column);
		for (int i = 0; i < Game.Size; i++)
			for (int j = 0; j < Game.Size; j++)
				if (i != row || j != column)
					while (Game.GameField [i, j] != null && ((Game.GameField [i, j].Angle - Game.GameFieldAngles [i, j]) % 360 + 360) % 360 != 0)
						Tap (i, j);
	}

	[Theory]
	[InlineData ("Easy", 1)]
	[InlineData ("Easy", 2)]
	[InlineData ("Normal", 1)]
	[InlineData ("Normal", 2)]
	[InlineData ("Hard", 1)]
	[InlineData ("VeryHard", 1)]
	[InlineData ("EasyHard", 1)]
	[InlineData ("NormalHard", 1)]
	[InlineData ("EasyInvis", 1)]
	[InlineData ("NormalInvis", 1)]
	[InlineData ("HardInvis", 1)]
	[InlineData ("EasyGreedy", 1)]
	public void Each_level_loads_scrambled_and_lights_every_house_when_turned_to_its_file (string pack, int level)
	{
		// With level-1 levels marked done, level n is the first open item in the list. At level 1
		// this stores 0, as on a fresh install.
		PlayerPrefs.SetInt (pack + "Done", level - 1);
		LaunchPlayer ();
		OpenLevel (pack, level);
		Do ("Game OnCloseTip");
		Assert.Equal (pack, Game.Diff.ToString ());
		Assert.False (Game.IsGameOver ());
		Solve ();
		Assert.True (Game.complete);
		// This covers the packs whose name ends in Hard other than Hard itself: VeryHard, EasyHard
		// and NormalHard. At least one tile must have an outlet more than one step away by row
		// plus column distance, that is, joined across the board edge. An outlet with a negative X
		// is not counted. On a 5x5 board, a tile in row 0 whose outlet is in row 4 scores 4.
		if (pack.EndsWith ("Hard") && pack != "Hard")
			Assert.Contains (Enumerable.Range (0, Game.Size * Game.Size).Select (k => Game.GameField [k / Game.Size, k % Game.Size]), n => n != null
				&& new[] { n.pOut1, n.pOut2, n.pOut3, n.pOut4 }.Any (p => p.X >= 0 && Math.Abs (p.X - n.Position.X) + Math.Abs (p.Y - n.Position.Y) > 1));
	}

	[Fact]
	public void Every_tile_kind_carries_power ()
	{
		LaunchPlayer ();
		OpenLevel ("Normal");
		Solve ();
		// A cross holds two separate halves, so each half must be lit. Every other kind is checked
		// through its single IsOn.
		foreach (Node n in Game.GameField)
			if (n != null)
				Assert.True (n.Type == NodeType.Cross ? n.AngleNode1.IsOn && n.AngleNode2.IsOn : n.IsOn, n.Type + " at " + n.Position.X + "," + n.Position.Y);
		Assert.Equal ("5x5_triple_light@2x", GameObject.Find ("14").GetComponent<Cell> ().sprite.spriteName);
	}

	[Fact]
	public void A_cross_carries_its_two_halves_apart_and_a_house_needs_every_side ()
	{
		PlayerPrefs.SetInt ("EasyDone", 1);
		LaunchPlayer ();
		OpenLevel ("Easy", 2);
		// Only the tile at row 4, column 3 is left across its line. The cross at (2,2) is still
		// fed on both halves. The house at (3,4) gets power on its second side but not its fourth,
		// so it stays dark and the level is not won.
		SolveBut (4, 3);
		Node cross = Game.GameField [2, 2];
		Assert.True (cross.AngleNode1.IsOn);
		Assert.True (cross.AngleNode2.IsOn);
		Assert.True (Game.GameField [3, 4].IsOn2);
		Assert.False (Game.GameField [3, 4].IsOn4);
		Assert.False (Game.GameField [3, 4].IsOn);
		Assert.False (Game.complete);
	}

	[Fact]
	public void A_cross_half_with_no_power_stays_dark ()
	{
		PlayerPrefs.SetInt ("EasyDone", 1);
		LaunchPlayer ();
		OpenLevel ("Easy", 2);
		// Breaking the path at (3,2) cuts only the cross's second half. Its sprite on object "33"
		// shows as off, and the house at (2,0) it would feed stays dark.
		SolveBut (3, 2);
		Assert.True (Game.GameField [2, 2].AngleNode1.IsOn);
		Assert.False (Game.GameField [2, 2].AngleNode2.IsOn);
		Assert.Equal ("cross_off", GameObject.Find ("33").GetComponent<Cell> ().cross2.GetComponent<UISprite> ().spriteName);
		Assert.False (Game.GameField [2, 0].IsOn);
	}

	[Theory]
	[InlineData (Difficulties.EasyHard, 4)]
	[InlineData (Difficulties.Easy, -1)]
	public void Only_the_hard_packs_join_the_board_edges (Difficulties pack, int rowAbove)
	{
		// Game's statics are set by hand with no launch, so SetOuts works on an empty 5x5 board. A
		// link at row 0, column 2 turned 90 has its first outlet above it. On EasyHard that outlet
		// joins row 4 across the edge; on Easy it is row -1, off the board.
		Game.Diff = pack;
		Game.Size = 5;
		Game.GameField = new Node[Game.Size, Game.Size];
		var link = new Node (new Point (0, 2), NodeType.StraightLink, 90);
		link.SetOuts ();
		Assert.Equal (new Point (rowAbove, 2), link.pOut1);
	}

	[Theory]
	[InlineData ("EasyInvis", true)]
	[InlineData ("Easy", false)]
	public void Unlit_tiles_are_hidden_only_on_the_invisible_packs (string pack, bool hidden)
	{
		LaunchPlayer ();
		OpenLevel (pack);
		Do ("Game OnCloseTip");
		// These are the link tiles, whose kinds come before Host in NodeType. On an invisible
		// pack, an unlit link has alpha 0 and a lit one alpha 1. On any other pack, every link has
		// alpha 1.
		Cell[] links = UnityEngine.Object.FindObjectsOfType<Cell> ().Where (c => Node (c) != null && Node (c).Type < NodeType.Host).ToArray ();
		Assert.Equal (hidden, links.Any (c => c.sprite.alpha == 0));
		Assert.All (links, c => Assert.Equal (Node (c).IsOn || !hidden, c.sprite.alpha == 1));
		Solve ();
		Assert.All (links, c => Assert.Equal (1f, c.sprite.alpha));
	}

	static Node Node (Cell cell)
	{
		// Buttons.pos holds the row in X and the column in Y.
		Point at = cell.GetComponent<Buttons> ().pos;
		return Game.GameField [at.X, at.Y];
	}

	[Fact]
	public void A_tap_costs_the_step_price_down_to_zero_and_turns_either_way ()
	{
		LaunchPlayer ();
		OpenLevel ("Easy");
		int angle = Game.GameField [0, 1].Angle;
		Tap (0, 1);
		Assert.Equal ((angle + 90) % 360, Game.GameField [0, 1].Angle);
		// A level starts at 250 and each tap costs 5.
		Assert.Equal ("245", Label ("LevelScoreLabel"));
		// After OnClockwise the next tap turns the tile -90 instead of +90, so it returns to its
		// first angle, possibly as a negative value, hence the +360. The score of 3 cannot pay 5
		// and stops at 0, and the choice is saved as Clockwise = 1.
		Do ("Game OnClockwise");
		Game.LevelScore = 3;
		Tap (0, 1);
		Assert.Equal (angle % 360, (Game.GameField [0, 1].Angle + 360) % 360);
		Assert.Equal (0, Game.LevelScore);
		Assert.Equal (1, PlayerPrefs.GetInt ("Clockwise"));
	}

	[Fact]
	public void A_tile_the_engine_leaves_just_short_of_a_quarter_turn_turns_onto_the_next ()
	{
		LaunchPlayer ();
		OpenLevel ("Easy");
		Transform item = GameObject.Find ("12").GetComponent<Cell> ().sprite.transform;
		// The sprite of "12" (row 0, column 1) is left just short of 180. The tap must still land
		// on a whole quarter, 270, in both the node and the sprite.
		item.localEulerAngles = new Vector3 (0, 0, 179.9999f);
		Tap (0, 1);
		Assert.Equal (270, Game.GameField [0, 1].Angle);
		Assert.Equal (270f, item.localEulerAngles.z);
	}

	[Fact]
	public void Two_crosses_side_by_side_carry_power_through_both_halves ()
	{
		// The station feeds the left cross's second half, then the right one's; the path comes
		// round into the right one's first half and back through the left one's to the house.
		string file = Path.Combine (AppContext.BaseDirectory, "Resources", "Levels", "Easy", "1-3.txt");
		File.WriteAllText (file, "0 0 0 0 0\n0 rd dl 0 0\nhr rdlu urdl dl 0\n0 ud ur ul 0\n0 su 0 0 0\n");
		try {
			// Two Easy levels done opens the third.
			PlayerPrefs.SetInt ("EasyDone", 2);
			LaunchPlayer ();
			OpenLevel ("Easy", 3);
			Solve ();
		} finally {
			File.Delete (file);
		}
		Assert.True (Game.complete);
	}

	[Fact]
	public void The_tutorial_is_not_won_before_its_hint ()
	{
		StartTutorial ();
		// StartTutorial has made three taps. A fourth tap before the hint does not win, and the
		// fog stays over the board. The same tap after the hint wins, as the tutorial test in
		// JobTests shows.
		Tap (4, 4);
		Assert.False (Game.complete);
		Assert.True (GameObject.Find ("Game").GetComponent<Game> ().FogPanel.activeSelf);
	}
}
