/*
 * Handles taps on one board cell. An accepted tap turns the cell's pieces a quarter turn with
 * tweens, writes the new angle into the shared Game.GameField node, charges Game.StepCost against
 * the level score and counts the turn toward achievements. When the tween ends, RotationFinished
 * snaps the angle to a multiple of 90, clears every non-source node's powered flags and traces
 * connections again from each source. In the invisible difficulties it hides pieces and shows only
 * the powered ones. OnPressEl starts a hold timer that FixedUpdate uses to open a tip panel, and
 * RotationFinished moves the tutorial forward by moving cells between the tutorial panel and the
 * board.
 */
using UnityEngine;

public class Buttons : MonoBehaviour 
{
	/// <summary>
	/// The tween most recently added by this cell, replaced on each rotation.
	/// </summary>
	TweenRotation tr;

	/// <summary>
	/// Grid coordinates of this cell, used to index both Game.GameField and Game.GameFieldCells.
	/// </summary>
	public Point pos;

	/// <summary>
	/// Seconds the current press has been held; it only grows while hold is true.
	/// </summary>
	float timer = 0f;

	bool hold = false;
	/// <summary>
	/// When true, OnPressEl and OnMouseDown ignore the cell.
	/// </summary>
	public bool opened = false;

	// Use this for initialization
	void Start () 
	{
		// Registers this cell at pos so board-wide passes such as RotationFinished can reach its
		// sprites by coordinates.
		Game.GameFieldCells[pos.X, pos.Y] = gameObject.GetComponent<Cell>();
	}

	void FixedUpdate () 
	{
		// Since && binds tighter than ||, hold tracking runs in tutorial step 2 after at least
		// three turns, in any step from 3 on, or once the tutorial is done.
		if (!Game.Tutorialed && Game.TutStep == 2 && Game.TutCounter >= 3 || (Game.TutStep >= 3 || Game.Tutorialed))
		{
			if (hold)
				timer += Time.deltaTime;
			
			// The tip panel opens after more than half a second of holding, or on a fourth press
			// during tutorial step 2. Both counters reset, so it fires once per trigger.
			if (timer > 0.5f || Game.antiDebilProtectionCounter > 3)
			{
				Game.antiDebilProtectionCounter = 0;
				GameObject.Find(Game.Tutorialed ? "TipPanel" : "TutTipPanel").GetComponent<TweenScale>().PlayForward();
				GameObject.Find("Game").GetComponent<Game>().FogPanel.SetActive(true);
				hold = false;
				timer = 0f;
			}
		}
	}
	
	public void OnPressEl()
	{
		// Presses on opened cells or empty squares are ignored, and so are all presses once the
		// level is complete.
		if (opened || Game.GameField[pos.X, pos.Y] == null || Game.complete)
		{
			return;
		}

		// Starts timing from zero; OnMouseDown sets hold back to false.
		hold = true;
		timer = 0f;

		if (Game.TutStep == 2)
		{
			Game.antiDebilProtectionCounter++;
		}
		
		// Records the last cell pressed in the shared Game state.
		Game.CellToOpen = gameObject;
	}
	
	public void OnMouseDown()
	{
		hold = false;

		// The tap is dropped for opened or empty cells, while the fog panel is visible after the
		// tutorial, whenever TutCounter is exactly 3, or in tutorial step 3 or later while the fog
		// is visible.
		if (opened || Game.GameField[pos.X, pos.Y] == null || 
		    (GameObject.Find ("Game").GetComponent<Game> ().FogPanel.activeInHierarchy && Game.Tutorialed) 
		    || (Game.TutCounter == 3 || (!Game.Tutorialed && GameObject.Find ("Game").GetComponent<Game> ().FogPanel.activeInHierarchy && Game.TutStep >= 3))
		    )
		{
			return;
		}

		if (Game.GameOver)
		{
			return;
		}
		
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayTurn ();

		// Source and Host cells turn as four separate arms. Other cells turn a single child piece.
		if (Game.GameField[pos.X, pos.Y].Type == NodeType.Source || Game.GameField[pos.X, pos.Y].Type == NodeType.Host)
		{
			// A tap while out1 is still tweening is dropped before any score is charged, so quick
			// taps cannot stack rotations.
			if (gameObject.GetComponent<Cell>().out1.GetComponent<TweenRotation>() != null && 
			    gameObject.GetComponent<Cell>().out1.GetComponent<TweenRotation>().enabled)
			{
				return;
			}

			// The charge is clamped at zero: a score of 3 with a step cost of 5 becomes 0.
			Game.LevelScore -= Game.StepCost;
			if (Game.LevelScore < 0) Game.LevelScore = 0;
			GameObject.Find("LevelScoreLabel").GetComponent<UILabel>().text = Game.LevelScore.ToString();

			// Only out4 passes true, so RotationFinished runs once per turn rather than four
			// times.
			TurnOut (gameObject.GetComponent<Cell>().out1, false);

			TurnOut (gameObject.GetComponent<Cell>().out2, false);

			TurnOut (gameObject.GetComponent<Cell>().out3, false);

			TurnOut (gameObject.GetComponent<Cell>().out4, true);

			// The target angle is stored before the tween plays: out1's z plus 90, or minus 90
			// when Clockwise, with 360 written as 0. For example, z 270 turned counter-clockwise
			// gives 0.
			Game.GameField[pos.X, pos.Y].Angle = (int)(gameObject.GetComponent<Cell>().out1.transform.rotation.eulerAngles.z + (Game.Clockwise ? -90 : 90)) == 360 ? 0 : (int)(gameObject.GetComponent<Cell>().out1.transform.rotation.eulerAngles.z + (Game.Clockwise ? -90 : 90));
			// RotationFinished reads this to know which node to snap and refresh.
			lastRotatedEl = new Point(pos.X, pos.Y); 
			Game.GameField[pos.X, pos.Y].SetOuts();

			PlayerPrefs.SetInt ("Turns", PlayerPrefs.GetInt ("Turns") + 1);

			Game.CheckAchievement("AchTurns15000", "Turns", 15000, "ACHIEVEMENT_TURNS_15000_ID");
			Game.CheckAchievement("AchTurns", "Turns", 5000, "ACHIEVEMENT_TURNS_5000_ID");
		}
		else
		{
			// Searches the cell and its children for the first piece named "Item" or "house".
			Component[] children = gameObject.GetComponentsInChildren<Transform>();

			foreach (Component cmp in children)
			{
				if (cmp.name == "Item" || cmp.name == "house")
				{
					GameObject tmpGo = null;
					
					if (Game.GameField[pos.X, pos.Y].Type == NodeType.Host)
					{
						tmpGo = gameObject.GetComponent<Cell>().out1;
					}
					else
					{
						tmpGo = cmp.gameObject;
					}
					
					// A finished tween is destroyed before a new one is added. A running one
					// cancels the tap.
					if (tmpGo.GetComponent<TweenRotation>() != null)
					{

						if (tmpGo.GetComponent<TweenRotation>().enabled)
						{
							return;
						}
						
						Destroy (tmpGo.GetComponent<TweenRotation>());
					}

					Game.LevelScore -= Game.StepCost;
					if (Game.LevelScore < 0) Game.LevelScore = 0;
					GameObject.Find("LevelScoreLabel").GetComponent<UILabel>().text = Game.LevelScore.ToString();

					tr = tmpGo.AddComponent<TweenRotation>();
					tr.from = new Vector3(0f, 0f, tmpGo.transform.rotation.eulerAngles.z);
					tr.to = new Vector3(0f, 0f, (int)(tmpGo.transform.rotation.eulerAngles.z + (Game.Clockwise ? -90 : 90)));

					tr.duration = Game.AnimDuration;
					EventDelegate.Add(tr.onFinished, RotationFinished);

					Game.GameField[pos.X, pos.Y].Angle = (int)(tmpGo.transform.rotation.eulerAngles.z + (Game.Clockwise ? -90 : 90)) == 360 ? 0 : (int)(tmpGo.transform.rotation.eulerAngles.z + (Game.Clockwise ? -90 : 90));
					lastRotatedEl = new Point(pos.X, pos.Y); 
					Game.GameField[pos.X, pos.Y].SetOuts();
					tr.enabled = true;
					
					// Only the first matching piece is rotated.
					break;
				}
			}
			PlayerPrefs.SetInt ("Turns", PlayerPrefs.GetInt ("Turns") + 1);

			Game.CheckAchievement("AchTurns15000", "Turns", 15000, "ACHIEVEMENT_TURNS_15000_ID");
			Game.CheckAchievement("AchTurns", "Turns", 5000, "ACHIEVEMENT_TURNS_5000_ID");
		}
		
		// After the tutorial, every turn saves the game. During the tutorial, turns raise
		// TutCounter, which drives the step 2 change at 3.
		if (Game.Tutorialed)
		{
			Game.SaveGame();
		}
		else
		{
			Game.TutCounter++;
		}

		return;
	}

	/// <summary>
	/// Tweens go a quarter turn from its current z. It does nothing if go is already tweening, and
	/// it attaches RotationFinished only when last is true.
	/// </summary>
	public void TurnOut(GameObject go, bool last)
	{
		if (go.GetComponent<TweenRotation>() != null)
		{
			if (go.GetComponent<TweenRotation>().enabled)
			{
				return;
			}
			
			Destroy (go.GetComponent<TweenRotation>());
		}
		
		tr = go.AddComponent<TweenRotation>();
		tr.from = new Vector3(0f, 0f, go.transform.rotation.eulerAngles.z);
		tr.to = new Vector3(0f, 0f, (int)(go.transform.rotation.eulerAngles.z + (Game.Clockwise ? -90 : 90)));
		
		tr.duration = Game.AnimDuration;
		if (last)
		{
			EventDelegate.Add(tr.onFinished, RotationFinished);
		}
		tr.enabled = true;
	}

	/// <summary>
	/// Stays at (0, 0) until the first rotation sets it.
	/// </summary>
	Point lastRotatedEl = new Point(0, 0);

	void NormalizeAngle(Node n)
	{
		if (n.Type == NodeType.Source || n.Type == NodeType.Host)
		{
			// Source and Host cells snap to the nearest multiple of 90 after a tween leaves an
			// off-grid angle. For example 88 and 92 both become 90.
			Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle = Mathf.RoundToInt(n.Angle / 90f) * 90;
		}
		else
		{
			// Other cell types snap the same way. Float truncation leaves their angle just below a
			// multiple of 90, for example 179 for 180.
			Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle = Mathf.RoundToInt(n.Angle / 90f) * 90; 
		}
		
		// Keeps angles in the range 0 to 270.
		if (Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle == 360)
		{
			Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle = 0;
		}
		
		if (n.Type == NodeType.Source || n.Type == NodeType.Host)
		{
			if (Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle > 380)
			{
				Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle = 90;
			}
		}
		else
		{
			// Other cell types rotate one sprite, so it is set to the snapped angle to match the
			// node. Source and Host arms are set in RotationFinished.
			gameObject.GetComponent<Cell>().sprite.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle);
		}
		
		Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].SetOuts ();
	}
	
	void RotationFinished()
	{
		// NormalizeAngle only runs for off-grid angles. For example, a tween left at 179 becomes
		// 180.
		if (Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle % 90 != 0)
		{
			NormalizeAngle(Game.GameField[lastRotatedEl.X, lastRotatedEl.Y]);
		}
		
		// The four arms are set to Angle, +90, +180 and +270, so they end exactly a quarter turn
		// apart whatever the tweens left.
		if (Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Type == NodeType.Source || Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Type == NodeType.Host)
		{
			gameObject.GetComponent<Cell>().out1.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle);
			gameObject.GetComponent<Cell>().out2.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle + 90);
			gameObject.GetComponent<Cell>().out3.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle + 180);
			gameObject.GetComponent<Cell>().out4.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, Game.GameField[lastRotatedEl.X, lastRotatedEl.Y].Angle + 270);
		}

		Game.bUpdateConnected = true;
		// Every non-source node, including both halves of Cross nodes, loses its powered flags so
		// connections are rebuilt from scratch. Source nodes keep theirs because the trace starts
		// from them.
		for (int i = 0; i < Game.Size; i++)
		{
			for (int j = 0; j < Game.Size; j++)
			{
				if (Game.GameField[i, j] != null && Game.GameField[i, j].Type != NodeType.Source)
				{
					if (Game.GameField[i, j].Type == NodeType.Cross)
					{
						Game.GameField[i, j].AngleNode1.IsOn = false;
						Game.GameField[i, j].AngleNode2.IsOn = false;
					}

					Game.GameField[i, j].IsOn = false;
					Game.GameField[i, j].IsOn1 = false;
					Game.GameField[i, j].IsOn2 = false;
					Game.GameField[i, j].IsOn3 = false;
					Game.GameField[i, j].IsOn4 = false;

					// In the invisible difficulties, every non-host piece is hidden here and shown
					// again only if the trace below powers it.
					if (Game.Diff == Difficulties.EasyInvis || Game.Diff == Difficulties.NormalInvis || Game.Diff == Difficulties.HardInvis)
					{
						if (Game.GameField[i, j].Type != NodeType.Host)
						{
							if (Game.GameField[i, j].Type == NodeType.Cross)
							{
								Game.GameFieldCells[i, j].cross1.GetComponent<UISprite>().alpha = 0f;
								Game.GameFieldCells[i, j].cross2.GetComponent<UISprite>().alpha = 0f;
							}
							else
							{
								Game.GameFieldCells[i, j].sprite.alpha = 0f;
							}
						}
					}
				}
			}
		}
		
		// Connections are followed from each source through each of its four output positions that
		// lie on the board.
		foreach (Node n in Game.sourceNodes)
		{
			if (Node.IsPosValid(n.pOut1))
				Node.CheckConnected(Game.GameField[n.pOut1.X, n.pOut1.Y]);
			
			if (Node.IsPosValid(n.pOut2))
				Node.CheckConnected(Game.GameField[n.pOut2.X, n.pOut2.Y]);
			
			if (Node.IsPosValid(n.pOut3))
				Node.CheckConnected(Game.GameField[n.pOut3.X, n.pOut3.Y]);
			
			if (Node.IsPosValid(n.pOut4))
				Node.CheckConnected(Game.GameField[n.pOut4.X, n.pOut4.Y]);
		}
		
		// Shows powered pieces again. The two halves of a Cross are shown separately.
		if (Game.Diff == Difficulties.EasyInvis || Game.Diff == Difficulties.NormalInvis || Game.Diff == Difficulties.HardInvis)
		{
			for (int i = 0; i < Game.Size; i++)
			{
				for (int j = 0; j < Game.Size; j++)
				{
					if (Game.GameField[i, j] != null && Game.GameField[i, j].Type != NodeType.Source)
					{
						if (Game.GameField[i, j].Type == NodeType.Cross)
						{
							if (Game.GameField[i, j].AngleNode1.IsOn)
							{
								Game.GameFieldCells[i, j].cross1.GetComponent<UISprite>().alpha = 1f;
							}
							
							if (Game.GameField[i, j].AngleNode2.IsOn)
							{
								Game.GameFieldCells[i, j].cross2.GetComponent<UISprite>().alpha = 1f;
							}
						}
						else
						{
							if (Game.GameField[i, j].IsOn)
							{
								Game.GameFieldCells[i, j].sprite.alpha = 1f;
							}
						}
					}
				}
			}
		}
		
		// During the tutorial, step 1 puts cell "33" back on the board and goes to step 2. Step 2
		// after three turns lifts cell "32" into the tutorial panel with the fog and Step3 shown.
		// Step 3 returns "32" to the board and goes to step 4.
		if (!Game.Tutorialed)
		{
			if (Game.TutStep == 1)
			{
				GameObject go = GameObject.Find("33");

				Vector3 originalScale = go.transform.localScale;
				go.transform.parent = GameObject.Find("GameField").transform;
				// Tells the NGUI widgets on the cell and its scaled child that their parent
				// changed, so they attach to the new panel.
				go.GetComponent<UIWidget>().ParentHasChanged();
				go.GetComponentInChildren<TweenScale>().gameObject.GetComponent<UIWidget>().ParentHasChanged();

				// The scale is set back to 0.2 after moving the cell to the board.
				go.transform.localScale = new Vector3(0.2f, 0.2f);

				GameObject.Find("Game").GetComponent<Game>().FogPanel.SetActive(false);
				GameObject.Find("Game").GetComponent<Game>().Step2.SetActive(false);
				Game.TutStep = 2;
			}
			else if (Game.TutStep == 2 && Game.TutCounter == 3)
			{
				GameObject go = GameObject.Find("32");

				go.transform.parent = GameObject.Find("TutPanel").transform;
				go.GetComponent<UIWidget>().ParentHasChanged();
				go.GetComponentInChildren<TweenScale>().gameObject.GetComponent<UIWidget>().ParentHasChanged();

				GameObject.Find("Game").GetComponent<Game>().FogPanel.SetActive(true);

				GameObject.Find("Game").GetComponent<Game>().Step3.SetActive(true);
			}
			else if (Game.TutStep == 3)
			{
				GameObject go = GameObject.Find("32");

				Vector3 originalScale = go.transform.localScale;
				go.transform.parent = GameObject.Find("GameField").transform;
				go.GetComponent<UIWidget>().ParentHasChanged();
				go.GetComponentInChildren<TweenScale>().gameObject.GetComponent<UIWidget>().ParentHasChanged();
				go.transform.localScale = new Vector3(0.2f, 0.2f);

				GameObject.Find("Game").GetComponent<Game>().FogPanel.SetActive(false);

				Game.TutStep = 4;
			}
		}
	}
}
