/*
 * Grows a random network of pieces on the square grid Game.GameField and then works out which
 * pieces carry power. The main constructor places one piece and recursively builds a child at each
 * free exit while the shared budget Game.StepsLeft lasts, bending, demoting or capping pieces
 * whose exits run into occupied cells. SetOuts turns Type and Angle into up to four neighbour
 * cells, FailCheck aborts generation when an exit leaves the grid, and CheckConnected spreads IsOn
 * outward from powered neighbours. All nodes share the static Game state (field, counters, failure
 * flag, difficulty), and SetOuts must run whenever Type or Angle changes, before any exit is
 * tested or indexed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Node
{
	/// <summary>
	/// Cell this node occupies in Game.GameField; CheckConnected compares neighbours' exits against
	/// it.
	/// </summary>
	public Point Position;
	/// <summary>
	/// Cell this node was grown from; only the generating constructor sets it, and it always equals
	/// one of this node's exits after SetOuts.
	/// </summary>
	public Point Source;
	public NodeType Type;
	/// <summary>
	/// Rotation in degrees, one of 0, 90, 180 or 270; SetOuts also accepts -90 as 270.
	/// </summary>
	public int Angle;
	/// <summary>
	/// Powered state. Source nodes and the type/angle constructor start on; CheckConnected sets it
	/// for the others.
	/// </summary>
	public bool IsOn;
	/// <summary>
	/// IsOn1 to IsOn4 record, for a Host, whether the neighbour through pOut1 to pOut4 is powered
	/// and points back; the Host's IsOn is their AND over its used exits.
	/// </summary>
	public bool IsOn1;
	public bool IsOn2;
	public bool IsOn3;
	public bool IsOn4;
	/// <summary>
	/// Nodes1 to Nodes3 hold the children grown through pOut1 to pOut3, so the TLink check can tell
	/// its own child from a node that was already on the field.
	/// </summary>
	public List<Node> Nodes1;
	public List<Node> Nodes2;
	public List<Node> Nodes3;
	/// <summary>
	/// (-2,-2) marks an unused exit: IsPosValid rejects it, and TransitOut leaves it alone because
	/// it only wraps -1 and Size, so the marker survives the hard difficulties.
	/// </summary>
	public Point pOut1 = new Point(-2,-2);
	public Point pOut2 = new Point(-2,-2);
	public Point pOut3 = new Point(-2,-2);
	public Point pOut4 = new Point(-2,-2);
	/// <summary>
	/// Sub-nodes of a Cross, one per two-exit path. SetOuts and CheckConnected dereference both for
	/// a Cross, so they must be assigned before either runs on one.
	/// </summary>
	public Node AngleNode1;
	public Node AngleNode2;

	/// <summary>
	/// Places one piece at pos fed from sourcePos and, while the step budget lasts, recursively
	/// grows the rest of the network depth first: the whole pOut1 subtree is built before pOut2 is
	/// looked at. The angle parameter is not read; Angle is always derived from sourcePos.
	/// </summary>
	public Node(Point pos, Point sourcePos, NodeType type, int angle)
	{
		// Counted for every node built by this constructor, including ones that later fail
		// FailCheck.
		Game.ItemCount++;

		Source = sourcePos;

		Nodes1 = new List<Node>();
		Nodes2 = new List<Node>();
		Nodes3 = new List<Node>();

		Position = pos;
		Type = type;
		// Picks a rotation whose exits include sourcePos, so the new piece always connects back to
		// its parent.
		Angle = GetAngleForTypeAngle(Type, sourcePos);

		IsOn = false;

		// Exits must be known before FailCheck and before any GameField lookup by exit below.
		SetOuts();

		// On failure the node returns without putting itself on the field; FailCheck has also
		// zeroed StepsLeft, so no further children are grown anywhere.
		if (FailCheck())
			return;

		// A TLink whose two non-source branches are not both free is re-rolled to one of the first
		// two NodeType values with a new angle. The field can be indexed by exit here because
		// FailCheck has just confirmed every exit is inside the grid.
		if (Type == NodeType.TLink) {
			if (sourcePos.Equals(pOut1)) {
				if (Game.GameField[pOut2.X, pOut2.Y] != null || Game.GameField[pOut3.X, pOut3.Y] != null) {
					// Random.Range with int arguments excludes the upper bound, so this yields 0
					// or 1 cast to NodeType.
					Type = (NodeType)Random.Range(0, 2);
					Angle = GetAngleForTypeAngle(Type, sourcePos);

					SetOuts();

					if (FailCheck())
						return;
				}
			} else if (sourcePos.Equals(pOut2)) {
				if (Game.GameField[pOut1.X, pOut1.Y] != null || Game.GameField[pOut3.X, pOut3.Y] != null) {
					Type = (NodeType)Random.Range(0, 2);
					Angle = GetAngleForTypeAngle(Type, sourcePos);

					SetOuts();

					if (FailCheck())
						return;
				}
			} else if (sourcePos.Equals(pOut3)) {
				if (Game.GameField[pOut1.X, pOut1.Y] != null || Game.GameField[pOut2.X, pOut2.Y] != null) {
					Type = (NodeType)Random.Range(0, 2);
					Angle =  GetAngleForTypeAngle(Type, sourcePos);

					SetOuts();

					if (FailCheck())
						return;
				}
			}
		}


		// A two-exit piece whose far exit is already occupied is capped as a Host angled toward
		// the source. SetOuts for a Host only rewrites exits that are not (-2,-2), so it keeps the
		// two exits this piece had and reorients them.
		if (Type == NodeType.StraightLink || Type == NodeType.AngleLink) {
			if (sourcePos.Equals(pOut1)) {
				if (Game.GameField[pOut2.X, pOut2.Y] != null) {
					Type = NodeType.Host;
					Angle = GetAngleForTypeAngle(Type, sourcePos);

					SetOuts();
				}
			} else if (sourcePos.Equals(pOut2)) {
				if (Game.GameField[pOut1.X, pOut1.Y] != null) {
					Type = NodeType.Host;
					Angle = GetAngleForTypeAngle(Type, sourcePos);

					SetOuts();
				}
			}
		}

		// Registered only after the type is final, so children built next see this cell as
		// occupied and never grow back into it.
		Game.GameField[pos.X, pos.Y] = this;

		// StepsLeft is one budget shared by the whole recursion; each node that expands spends one
		// step before creating its children.
		if (Game.StepsLeft > 0) 
		{
			Game.StepsLeft--;
			if (Game.GameField[pOut1.X, pOut1.Y] == null)
				Nodes1.Add (new Node (pOut1, Position, GetRandomNode (), Angle));

			// Unlike pOut1, pOut2 is bounds-checked first because it may be (-2,-2).
			if (IsPosValid (pOut2) && Game.GameField [pOut2.X, pOut2.Y] == null)
				Nodes2.Add (new Node (pOut2, Position, GetRandomNode (), Angle));

			// Only a TLink has a meaningful third exit; other types leave pOut3 at (-2,-2) or at a
			// value SetOuts reset.
			if (IsPosValid (pOut3) && Type == NodeType.TLink && Game.GameField [pOut3.X, pOut3.Y] == null)
				Nodes3.Add (new Node (pOut3, Position, GetRandomNode (), Angle));

			// After the children are grown, if the branch opposite the source side is occupied by
			// a non-Host node that is not this TLink's own child, the TLink becomes an AngleLink
			// that drops that branch. Contains relies on Node.Equals, which compares positions
			// only.
			if (Type == NodeType.TLink) {
				if ((sourcePos.Equals(pOut1) && Game.GameField [pOut3.X, pOut3.Y] != null && !Nodes3.Contains (Game.GameField [pOut3.X, pOut3.Y]) && Game.GameField [pOut3.X, pOut3.Y].Type != NodeType.Host) ||
					(sourcePos.Equals(pOut2) && Game.GameField [pOut3.X, pOut3.Y] != null && !Nodes3.Contains (Game.GameField [pOut3.X, pOut3.Y]) && Game.GameField [pOut3.X, pOut3.Y].Type != NodeType.Host) ||
					(sourcePos.Equals(pOut3) && Game.GameField [pOut2.X, pOut2.Y] != null && !Nodes2.Contains (Game.GameField [pOut2.X, pOut2.Y]) && Game.GameField [pOut2.X, pOut2.Y].Type != NodeType.Host)) 
				
				{
					Type = NodeType.AngleLink;
					// Rotating by +90 keeps the source exit and the surviving branch. Example: a
					// TLink at 0 fed through pOut1 (X-1) becomes an AngleLink at 90 with exits Y-1
					// and X-1, dropping Y+1.
					switch (Angle) {
						case 0: Angle = 90; break;
						case 90: Angle = 180; break;
						case 180: Angle = 270; break;
						case 270: Angle = 0; break;
					}
					// When fed through pOut3 the net rotation is zero: 0 becomes 90 then back to
					// 0, whose AngleLink exits X-1 and Y+1 keep pOut1 and pOut3 and drop pOut2.
					if (sourcePos.Equals(pOut3))
						Angle -= 90;
					// Only reached from an original 270 (switched to 0, then minus 90); normalised
					// so every value stays in 0..270.
					if (Angle == -90)
						Angle = 270;
				
					SetOuts();

					// If this fails, the node stays in GameField from the earlier registration.
					if (FailCheck())
						return;				
					
					Game.GameField[pos.X, pos.Y] = this;
				}
			}
		}

		// A Host returns one step to the budget, offsetting the step it spent above when StepsLeft
		// was positive, so capped branches do not drain the budget for the rest of the tree.
		if (Type == NodeType.Host) {
			Game.HostsCount++;
			Game.StepsLeft++;
		}
	}

	/// <summary>
	/// Powered Source piece registered at pos. Angle stays 0, no SetOuts runs and the child lists
	/// stay null, so its exits remain (-2,-2) until someone sets them.
	/// </summary>
	public Node(Point pos)
	{
		Position = pos;
		IsOn = true;
		Type = NodeType.Source;
		Game.GameField [pos.X, pos.Y] = this;
	}

	/// <summary>
	/// Bare node at pos: not registered in GameField, off, with all exits unused; the bool argument
	/// is not read.
	/// </summary>
	public Node(Point pos, bool f)
	{
		Position = pos;
	}

	/// <summary>
	/// Registers a powered piece of the given type and angle at pos without computing exits;
	/// SetOuts must be called before CheckConnected can match against them.
	/// </summary>
	public Node(Point pos, NodeType t, int a)
	{
		Angle = a;
		Position = pos;
		IsOn = true;
		Type = t;
		Game.GameField [pos.X, pos.Y] = this;
	}

	/// <summary>
	/// Source-typed node with no position or field registration.
	/// </summary>
	public Node ()
	{
		Type = NodeType.Source;
	}

	/// <summary>
	/// Chooses a child type: a Host once the budget is spent, otherwise AngleLink with probability
	/// 3/4 and each of the first two NodeType values with probability 1/8.
	/// </summary>
	NodeType GetRandomNode()
	{
		if (Game.StepsLeft == 0)
			return NodeType.Host;

		int N = Random.Range (0, 4);
		if (N < 3)
			return NodeType.AngleLink;
		else
			return (NodeType)Random.Range (0, 2);
	}

	/// <summary>
	/// Returns true, and stops all further generation by setting GenerateFailed and zeroing
	/// StepsLeft, when the position or a checked exit lies outside 0..Size-1. Two-exit types check
	/// pOut1 and pOut2, a Host checks only pOut1, and every other type checks pOut1 to pOut3; pOut4
	/// is never checked.
	/// </summary>
	public bool FailCheck()
	{
		if (Type == NodeType.StraightLink || Type == NodeType.AngleLink) 
		{
			// Unused exits at (-2,-2) would also trip this test, so a two-exit type must have both
			// exits set.
			if (Position.X > Game.Size - 1 || Position.X < 0 || Position.Y > Game.Size - 1 || Position.Y < 0 || pOut1.X > Game.Size - 1 || pOut1.X < 0 || pOut2.X > Game.Size - 1 || pOut2.X < 0 || pOut1.Y > Game.Size - 1 || pOut1.Y < 0 || pOut2.Y > Game.Size - 1 || pOut2.Y < 0) 
			{
				Game.GenerateFailed = true; Game.StepsLeft = 0;
				return true;
			}
		} 
		else if (Type == NodeType.Host) 
		{
			if (Position.X > Game.Size - 1 || Position.X < 0 || Position.Y > Game.Size - 1 || Position.Y < 0 || pOut1.X > Game.Size - 1 || pOut1.X < 0 || pOut1.Y > Game.Size - 1 || pOut1.Y < 0) 
			{
				Game.GenerateFailed = true; Game.StepsLeft = 0;
				return true;
			}
		} 
		else 
		{
			if (Position.X > Game.Size - 1 || Position.X < 0 || Position.Y > Game.Size - 1 || Position.Y < 0 || pOut1.X > Game.Size - 1 || pOut1.X < 0 || pOut2.X > Game.Size - 1 || pOut2.X < 0 || pOut3.X > Game.Size - 1 || pOut3.X < 0 ||  pOut1.Y > Game.Size - 1 || pOut1.Y < 0 || pOut2.Y > Game.Size - 1 || pOut2.Y < 0 || pOut3.Y > Game.Size - 1 || pOut3.Y < 0) 
			{
				Game.GenerateFailed = true; Game.StepsLeft = 0;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when p lies on the Size by Size grid; the (-2,-2) marker and any exit one step past an
	/// edge are rejected.
	/// </summary>
	public static bool IsPosValid(Point p)
	{
		if (p.X > Game.Size - 1 || p.X < 0 || p.Y > Game.Size - 1 || p.Y < 0) 
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Recomputes exits from Type, Angle and Position. An angle outside the handled values leaves
	/// the exits from the previous call in place.
	/// </summary>
	public void SetOuts()
	{
		switch (Type) 
		{
			case NodeType.StraightLink:
				// 0 and 180 give the Y-1/Y+1 pair and 90 or 270 the X-1/X+1 pair, so the straight
				// piece has only two distinct orientations.
				if (Angle == 0 || Angle == 180) {
					pOut1 = new Point (Position.X, Position.Y - 1);
					pOut2 = new Point (Position.X, Position.Y + 1);
				} else if (Angle == 90 || Angle == 270 || Angle == -90) {
					pOut1 = new Point (Position.X - 1, Position.Y);
					pOut2 = new Point (Position.X + 1, Position.Y);
				}
				// Clearing pOut3 and pOut4 matters when a TLink is demoted to a two-exit type: its
				// old third branch must not stay visible to CheckConnected.
				pOut3 = new Point (-2, -2);
				pOut4 = new Point (-2,-2);
				break;
			case NodeType.AngleLink:
				// Each rotation turns both exits 90 degrees. Example at Position (3,3): angle 0
				// gives (2,3) and (3,4), angle 90 gives (3,2) and (2,3).
				if (Angle == 0) {
					pOut1 = new Point (Position.X - 1, Position.Y);
					pOut2 = new Point (Position.X, Position.Y + 1);
				} else if (Angle == 90) {
					pOut1 = new Point (Position.X, Position.Y - 1);
					pOut2 = new Point (Position.X - 1, Position.Y);
				} else if (Angle == 180) {
					pOut1 = new Point (Position.X + 1, Position.Y);
					pOut2 = new Point (Position.X, Position.Y - 1);
				} else if (Angle == 270 || Angle == -90) {
					pOut1 = new Point (Position.X, Position.Y + 1);
					pOut2 = new Point (Position.X + 1, Position.Y);
				}
				pOut3 = new Point (-2, -2);
				pOut4 = new Point (-2,-2);
				break;
			case NodeType.TLink:
				// pOut2 and pOut3 are always opposite each other and pOut1 is the perpendicular
				// branch; the fourth neighbour stays unused.
				if (Angle == 0) {
					pOut1 = new Point (Position.X - 1, Position.Y);
					pOut2 = new Point (Position.X, Position.Y - 1);
					pOut3 = new Point (Position.X, Position.Y + 1);
				} else if (Angle == 90) {
					pOut1 = new Point (Position.X, Position.Y - 1);
					pOut2 = new Point (Position.X + 1, Position.Y);
					pOut3 = new Point (Position.X - 1, Position.Y);
				} else if (Mathf.Abs (Angle) == 180) {
					pOut1 = new Point (Position.X + 1, Position.Y);
					pOut2 = new Point (Position.X, Position.Y + 1);
					pOut3 = new Point (Position.X, Position.Y - 1);
				} else if (Angle == 270 || Angle == -90) {
					pOut1 = new Point (Position.X, Position.Y + 1);
					pOut2 = new Point (Position.X - 1, Position.Y);
					pOut3 = new Point (Position.X + 1, Position.Y);
				}
				pOut4 = new Point (-2, -2);
				break;
			case NodeType.Cross:
				// Each sub-node gets two perpendicular exits, and together they cover all four
				// neighbours, so two separate paths cross the cell.
				if (Angle == 0) 
				{
					AngleNode1.pOut1 = new Point (Position.X - 1, Position.Y);
					AngleNode1.pOut2 = new Point (Position.X, Position.Y + 1);
					AngleNode2.pOut1 = new Point (Position.X + 1, Position.Y);
					AngleNode2.pOut2 = new Point (Position.X, Position.Y - 1);
				} 
				else if (Angle == 90) 
				{
					AngleNode1.pOut1 = new Point (Position.X, Position.Y - 1);
					AngleNode1.pOut2 = new Point (Position.X - 1, Position.Y);
					AngleNode2.pOut1 = new Point (Position.X, Position.Y + 1);
					AngleNode2.pOut2 = new Point (Position.X + 1, Position.Y);
				} 
				else if (Mathf.Abs (Angle) == 180) 
				{
					AngleNode1.pOut1 = new Point (Position.X + 1, Position.Y);
					AngleNode1.pOut2 = new Point (Position.X, Position.Y - 1);
					AngleNode2.pOut1 = new Point (Position.X - 1, Position.Y);
					AngleNode2.pOut2 = new Point (Position.X, Position.Y + 1);
				} 
				else if (Angle == 270 || Angle == -90) 
				{
					AngleNode1.pOut1 = new Point (Position.X, Position.Y + 1);
					AngleNode1.pOut2 = new Point (Position.X + 1, Position.Y);
					AngleNode2.pOut1 = new Point (Position.X, Position.Y - 1);
					AngleNode2.pOut2 = new Point (Position.X - 1, Position.Y);
				}

				// The Cross's own four exits mirror its sub-nodes' exits, so neighbours can match
				// this cell through any of them.
				pOut1 = AngleNode1.pOut1;
				pOut2 = AngleNode1.pOut2;
				pOut3 = AngleNode2.pOut1;
				pOut4 = AngleNode2.pOut2;
					
				AngleNode1.pOut3 = new Point (-2, -2);
				AngleNode1.pOut4 = new Point (-2, -2);
				AngleNode2.pOut3 = new Point (-2, -2);
				AngleNode2.pOut4 = new Point (-2, -2);
				break;
			case NodeType.Host:
				// A Host or Source only moves exits that are already in use, keeping their count;
				// its four directions are listed in a ring, and each further 90 degrees shifts
				// every exit one place along it.
				if (Angle == 0) 
				{
					if (!pOut1.Equals (new Point (-2, -2)))
						pOut1 = new Point (Position.X, Position.Y + 1);
					if (!pOut2.Equals (new Point (-2, -2)))
						pOut2 = new Point (Position.X - 1, Position.Y);
					if (!pOut3.Equals (new Point (-2, -2)))
						pOut3 = new Point (Position.X, Position.Y - 1);
					if (!pOut4.Equals (new Point (-2, -2)))
						pOut4 = new Point (Position.X + 1, Position.Y);
				} 
				else if (Angle == 90) 
				{
					if (!pOut1.Equals (new Point (-2, -2)))
						pOut1 = new Point (Position.X - 1, Position.Y);
					if (!pOut2.Equals (new Point (-2, -2)))
						pOut2 = new Point (Position.X, Position.Y - 1);
					if (!pOut3.Equals (new Point (-2, -2)))
						pOut3 = new Point (Position.X + 1, Position.Y);
					if (!pOut4.Equals (new Point (-2, -2)))
						pOut4 = new Point (Position.X, Position.Y + 1);
				} 
				else if (Angle == 180) 
				{
					if (!pOut1.Equals (new Point (-2, -2)))
						pOut1 = new Point (Position.X, Position.Y - 1);
					if (!pOut2.Equals (new Point (-2, -2)))
						pOut2 = new Point (Position.X + 1, Position.Y);
					if (!pOut3.Equals (new Point (-2, -2)))
						pOut3 = new Point (Position.X, Position.Y + 1);
					if (!pOut4.Equals (new Point (-2, -2)))
						pOut4 = new Point (Position.X - 1, Position.Y);
				} 
				else if (Angle == 270 || Angle == -90) 
				{
					if (!pOut1.Equals (new Point (-2, -2)))
						pOut1 = new Point (Position.X + 1, Position.Y);
					if (!pOut2.Equals (new Point (-2, -2)))
						pOut2 = new Point (Position.X, Position.Y + 1);
					if (!pOut3.Equals (new Point (-2, -2)))
						pOut3 = new Point (Position.X - 1, Position.Y);
					if (!pOut4.Equals (new Point (-2, -2)))
						pOut4 = new Point (Position.X, Position.Y - 1);
				}
				break;
			case NodeType.Source:
				if (Angle == 0) 
				{
					if (!pOut1.Equals (new Point (-2, -2)))
						pOut1 = new Point (Position.X, Position.Y + 1);
					if (!pOut2.Equals (new Point (-2, -2)))
						pOut2 = new Point (Position.X - 1, Position.Y);
					if (!pOut3.Equals (new Point (-2, -2)))
						pOut3 = new Point (Position.X, Position.Y - 1);
					if (!pOut4.Equals (new Point (-2, -2)))
						pOut4 = new Point (Position.X + 1, Position.Y);
				} 
				else if (Angle == 90) 
				{
					if (!pOut1.Equals (new Point (-2, -2)))
						pOut1 = new Point (Position.X - 1, Position.Y);
					if (!pOut2.Equals (new Point (-2, -2)))
						pOut2 = new Point (Position.X, Position.Y - 1);
					if (!pOut3.Equals (new Point (-2, -2)))
						pOut3 = new Point (Position.X + 1, Position.Y);
					if (!pOut4.Equals (new Point (-2, -2)))
						pOut4 = new Point (Position.X, Position.Y + 1);
				} 
				else if (Angle == 180 || Angle == 180) 
				{
					if (!pOut1.Equals (new Point (-2, -2)))
						pOut1 = new Point (Position.X, Position.Y - 1);
					if (!pOut2.Equals (new Point (-2, -2)))
						pOut2 = new Point (Position.X + 1, Position.Y);
					if (!pOut3.Equals (new Point (-2, -2)))
						pOut3 = new Point (Position.X, Position.Y + 1);
					if (!pOut4.Equals (new Point (-2, -2)))
						pOut4 = new Point (Position.X - 1, Position.Y);
				} 
				else if (Angle == 270 || Angle == -90) 
				{
					if (!pOut1.Equals (new Point (-2, -2)))
						pOut1 = new Point (Position.X + 1, Position.Y);
					if (!pOut2.Equals (new Point (-2, -2)))
						pOut2 = new Point (Position.X, Position.Y + 1);
					if (!pOut3.Equals (new Point (-2, -2)))
						pOut3 = new Point (Position.X - 1, Position.Y);
					if (!pOut4.Equals (new Point (-2, -2)))
						pOut4 = new Point (Position.X, Position.Y - 1);
				}
				break;
		}
		
		// In these three difficulties the board wraps: an exit one step past an edge is moved to
		// the opposite edge.
		if (Game.Diff == Difficulties.VeryHard || Game.Diff == Difficulties.EasyHard || Game.Diff == Difficulties.NormalHard) 
		{
			pOut1 = TransitOut (pOut1);
			pOut2 = TransitOut (pOut2);
			pOut3 = TransitOut (pOut3);
			pOut4 = TransitOut (pOut4);
			// The Cross sub-node exits are wrapped separately, since CheckConnected reads them
			// directly.
			if (Type == NodeType.Cross) 
			{ 
				AngleNode1.pOut1 = TransitOut (AngleNode1.pOut1);
				AngleNode1.pOut2 = TransitOut (AngleNode1.pOut2);
				AngleNode2.pOut1 = TransitOut (AngleNode2.pOut1);
				AngleNode2.pOut2 = TransitOut (AngleNode2.pOut2);
			}
		}
	}
	
	/// <summary>
	/// Wraps one coordinate step past an edge to the far side; other values, including -2, are
	/// unchanged. Example with Size 5: (5,-1) becomes (0,4).
	/// </summary>
	Point TransitOut (Point p)
	{
		int x = p.X;
		int y = p.Y;

		if (x == Game.Size)
			x = 0;
		if (x == -1)
			x = Game.Size - 1;

		if (y == Game.Size)
			y = 0;
		if (y == -1)
			y = Game.Size - 1;

		return new Point (x, y);
	}

	/// <summary>
	/// Returns a rotation for type t such that one of the exits SetOuts would give lands on sPos.
	/// The X difference is tested before the Y difference.
	/// </summary>
	public int GetAngleForTypeAngle(NodeType t, Point sPos)
	{
		switch (t) 
		{
			case NodeType.StraightLink:
				// Any X difference selects the horizontal orientation, whose X-1/X+1 exits include
				// the source.
				if (sPos.X != Position.X)
					return 90;
				else
					return 0;
			case NodeType.AngleLink:
				// Two angles out of four put an exit on the source side; a fair coin picks between
				// them.
				if (sPos.X > Position.X) 
				{
					if (Random.Range(0, 2) == 0)
						return 180;
					else
						return 270;
				} else if (sPos.X < Position.X) {
					if (Random.Range(0, 2) == 0)
						return 0;
					else
						return 90;
				} else if (sPos.Y > Position.Y) {
					if (Random.Range(0, 2) == 0)
						return 0;
					else
						return 270;
				} else if (sPos.Y < Position.Y) {
					if (Random.Range(0, 2) == 0)
						return 90;
					else
						return 180;
				}
				break;
			case NodeType.TLink:
				// Three angles reach the source; the first listed is chosen with probability 1/2
				// and the other two with 1/4 each.
				if (sPos.X > Position.X) 
				{
					if (Random.Range(0, 2) == 0)
						return 90;
					else {
						if (Random.Range(0, 2) == 0)
							return 180;
						else
							return 270;
					}
				} else if (sPos.X < Position.X) {
					if (Random.Range(0, 2) == 0)
						return 0;
					else {
						if (Random.Range(0, 2) == 0)
							return 90;
						else
							return 270;
					}
				} else if (sPos.Y > Position.Y) {
					if (Random.Range(0, 2) == 0)
						return 0;
					else {
						if (Random.Range(0, 2) == 0)
							return 180;
						else
							return 270;
					}
				} else if (sPos.Y < Position.Y) {
					if (Random.Range(0, 2) == 0)
						return 0;
					else {
						if (Random.Range(0, 2) == 0)
							return 90;
						else
							return 180;
					}
				}
				break;
			case NodeType.Host:
				// Host angles are chosen by source direction alone; which exit faces the source
				// depends on which exits are in use.
				if (sPos.X > Position.X) 
					return 0;
				else if (sPos.X < Position.X) 
					return 180;
				else if (sPos.Y > Position.Y) 
					return 90;
				else 
					return 270;
		}
		// Reached by Cross and Source, and by AngleLink or TLink when sPos equals Position.
		return 0;

	}

	/// <summary>
	/// Recomputes whether node is powered from its neighbours and, when a link turns on, recurses
	/// into the neighbours on its other exits, so one call spreads power along the chain. A
	/// neighbour counts only if it is on, lists node's Position among its exits and, for a Cross,
	/// has the matching sub-node on. Null, off-grid and Source nodes are left alone.
	/// </summary>
	public static void CheckConnected(Node node)
	{
		if (node == null || !IsPosValid(node.Position) || node.Type == NodeType.Source)
			return;
		switch (node.Type) 
		{
			case NodeType.Host:
				// The neighbour must point back at this cell; being adjacent and powered is not
				// enough.
				if (IsPosValid(node.pOut1) && Game.GameField[node.pOut1.X, node.pOut1.Y] != null && Game.GameField[node.pOut1.X, node.pOut1.Y].IsOn) 
				{
					if (Game.GameField[node.pOut1.X, node.pOut1.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn1 = true;
					}
					// Through a Cross, only the sub-path whose exits touch this cell counts, so a
					// powered Cross can still leave this exit off.
					if (Game.GameField[node.pOut1.X, node.pOut1.Y].Type == NodeType.Cross)
					{
						if (node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.pOut1) ||
							node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.pOut2))
						{
							if (!Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.IsOn) 
							{	
								Game.GameField [node.Position.X, node.Position.Y].IsOn1 = false;			
							}
						}
					} 
					if (Game.GameField[node.pOut1.X, node.pOut1.Y].Type == NodeType.Cross)
					{
						if (node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.pOut1) ||
							node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.pOut2))
						{
							if (!Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.IsOn) 
							{
								Game.GameField [node.Position.X, node.Position.Y].IsOn1 = false;
							}
						}
					}
				}

				if (IsPosValid(node.pOut2) && Game.GameField[node.pOut2.X, node.pOut2.Y] != null && Game.GameField[node.pOut2.X, node.pOut2.Y].IsOn) 
				{
					if (Game.GameField[node.pOut2.X, node.pOut2.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn2 = true;
					
					}
					if (Game.GameField[node.pOut2.X, node.pOut2.Y].Type == NodeType.Cross)
					{
						if (node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.pOut1) ||
							node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.pOut2))
						{
							if (!Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.IsOn) 
							{
								Game.GameField [node.Position.X, node.Position.Y].IsOn2 = false;
							}
						}						
					} 
					if (Game.GameField[node.pOut2.X, node.pOut2.Y].Type == NodeType.Cross)
					{
						if (node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.pOut1) ||
							node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.pOut2))
						{
							if (!Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.IsOn) 
							{
								Game.GameField [node.Position.X, node.Position.Y].IsOn2 = false;
							}
						}
					}
				}

				if (IsPosValid(node.pOut3) && Game.GameField[node.pOut3.X, node.pOut3.Y] != null && Game.GameField[node.pOut3.X, node.pOut3.Y].IsOn) 
				{
					if (Game.GameField[node.pOut3.X, node.pOut3.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut3.X, node.pOut3.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut3.X, node.pOut3.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut3.X, node.pOut3.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn3 = true;
					}
					if (Game.GameField[node.pOut3.X, node.pOut3.Y].Type == NodeType.Cross)
					{
						if (node.Position.Equals(Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode1.pOut1) ||
							node.Position.Equals(Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode1.pOut2))
						{
							if (!Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode1.IsOn) 
							{
								Game.GameField [node.Position.X, node.Position.Y].IsOn3 = false;
							}
						}						
					} 
					if (Game.GameField[node.pOut3.X, node.pOut3.Y].Type == NodeType.Cross)
					{
						if (node.Position.Equals(Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode2.pOut1) ||
							node.Position.Equals(Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode2.pOut2))
						{
							if (!Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode2.IsOn) 
							{
								Game.GameField [node.Position.X, node.Position.Y].IsOn3 = false;
							}
						}
					}
				}

				if (IsPosValid(node.pOut4) && Game.GameField[node.pOut4.X, node.pOut4.Y] != null && Game.GameField[node.pOut4.X, node.pOut4.Y].IsOn) 
				{
					if (Game.GameField[node.pOut4.X, node.pOut4.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut4.X, node.pOut4.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut4.X, node.pOut4.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut4.X, node.pOut4.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn4 = true;
					}
					if (Game.GameField[node.pOut4.X, node.pOut4.Y].Type == NodeType.Cross)
					{
						if (node.Position.Equals(Game.GameField[node.pOut4.X, node.pOut4.Y].AngleNode1.pOut1) ||
							node.Position.Equals(Game.GameField[node.pOut4.X, node.pOut4.Y].AngleNode1.pOut2))
						{
							if (!Game.GameField[node.pOut4.X, node.pOut4.Y].AngleNode1.IsOn)
							{
								Game.GameField [node.Position.X, node.Position.Y].IsOn4 = false;
							}
						}
					} 
					if (Game.GameField[node.pOut4.X, node.pOut4.Y].Type == NodeType.Cross)
					{
						if (node.Position.Equals(Game.GameField[node.pOut4.X, node.pOut4.Y].AngleNode2.pOut1) ||
						    node.Position.Equals(Game.GameField[node.pOut4.X, node.pOut4.Y].AngleNode2.pOut2))
						{
							if (!Game.GameField[node.pOut4.X, node.pOut4.Y].AngleNode2.IsOn) 
							{
								Game.GameField [node.Position.X, node.Position.Y].IsOn4 = false;
							}
						}
					}
				}

				// An exit at (-2,-2) is skipped, so a Host with no used exits comes out on. The
				// per-exit flags are only cleared here through the Cross test, so a flag set
				// earlier stays true otherwise.
				bool cb = true;
				
				if (!node.pOut1.Equals(new Point(-2, -2)))
					cb = cb && node.IsOn1;
				if (!node.pOut2.Equals(new Point(-2, -2)))
					cb = cb && node.IsOn2;
				if (!node.pOut3.Equals(new Point(-2, -2)))
					cb = cb && node.IsOn3;
				if (!node.pOut4.Equals(new Point(-2, -2)))
					cb = cb && node.IsOn4;
				Game.GameField[node.Position.X, node.Position.Y].IsOn = cb;
			// A Host never recurses, so propagation ends at it.
			break;
			case NodeType.StraightLink:
				// Already-powered links return at once; this guard is what stops two neighbouring
				// links from recursing into each other forever.
				if (Game.GameField[node.Position.X, node.Position.Y].IsOn) 
				{	
					return;			
				}
				// Host neighbours are excluded: a link is powered only from a non-Host piece.
				if (IsPosValid(node.pOut1) && Game.GameField[node.pOut1.X, node.pOut1.Y] != null && Game.GameField[node.pOut1.X, node.pOut1.Y].IsOn && Game.GameField[node.pOut1.X, node.pOut1.Y].Type != NodeType.Host) 
				{
					if (Game.GameField[node.pOut1.X, node.pOut1.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn = true;
						if (Game.GameField[node.pOut1.X, node.pOut1.Y].Type == NodeType.Cross) 
						{
							if (node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.pOut1) ||
							    node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.pOut2)) 
							{
								if (!Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
								}
							}
						} 
						if (Game.GameField[node.pOut1.X, node.pOut1.Y].Type == NodeType.Cross)
						{
							if (node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.pOut1) ||
								node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.pOut2))
							{
								if (!Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
								}
							}
						}
						// Power that arrived through pOut1 is passed on through pOut2, only if the
						// Cross test left this link on.
						if (Game.GameField[node.Position.X, node.Position.Y].IsOn && IsPosValid(node.pOut2) && Game.GameField[node.pOut2.X, node.pOut2.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut2.X, node.pOut2.Y]);
						}
					}
				}
				if (IsPosValid(node.pOut2) && Game.GameField[node.pOut2.X, node.pOut2.Y] != null && Game.GameField[node.pOut2.X, node.pOut2.Y].IsOn && Game.GameField[node.pOut2.X, node.pOut2.Y].Type != NodeType.Host) 
				{
					if (Game.GameField[node.pOut2.X, node.pOut2.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn = true;
						if (Game.GameField[node.pOut2.X, node.pOut2.Y].Type == NodeType.Cross) 
						{
							if (node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.pOut1) ||
							    node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.pOut2)) 
							{
								if (!Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
									// break leaves the switch, skipping the recursion into pOut1
									// when the Cross sub-path is off.
									break;
								}
							}
						} 
						if (Game.GameField[node.pOut2.X, node.pOut2.Y].Type == NodeType.Cross)
						{
							if (node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.pOut1) ||
								node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.pOut2))
							{
								if (!Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
									break;
								}
							}
						}

						if (IsPosValid(node.pOut1) && Game.GameField[node.pOut1.X, node.pOut1.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut1.X, node.pOut1.Y]);
						}
					}
				}
				break;
			case NodeType.AngleLink:
				if (Game.GameField[node.Position.X, node.Position.Y].IsOn) 
				{
					return;
				}
				if (IsPosValid(node.pOut1) && Game.GameField[node.pOut1.X, node.pOut1.Y] != null && Game.GameField[node.pOut1.X, node.pOut1.Y].IsOn && Game.GameField[node.pOut1.X, node.pOut1.Y].Type != NodeType.Host) 
				{
					if (Game.GameField[node.pOut1.X, node.pOut1.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn = true;
						// Writes both the field entry and node itself, which only differ if node
						// is not the object registered at its Position.
						node.IsOn = true;
						if (Game.GameField[node.pOut1.X, node.pOut1.Y].Type == NodeType.Cross) 
						{
							if (node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.pOut1) ||
							    node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.pOut2)) 
							{
								if (!Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
								}
							}
						} 
						if (Game.GameField[node.pOut1.X, node.pOut1.Y].Type == NodeType.Cross)
						{
							if (node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.pOut1) ||
								node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.pOut2))
							{
								if (!Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
								}
							}
						}
						if (Game.GameField[node.Position.X, node.Position.Y].IsOn && IsPosValid(node.pOut2) && Game.GameField[node.pOut2.X, node.pOut2.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut2.X, node.pOut2.Y]);
						}
					}
				}
				if (IsPosValid(node.pOut2) && Game.GameField[node.pOut2.X, node.pOut2.Y] != null && Game.GameField[node.pOut2.X, node.pOut2.Y].IsOn && Game.GameField[node.pOut2.X, node.pOut2.Y].Type != NodeType.Host) 
				{
					if (Game.GameField[node.pOut2.X, node.pOut2.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn = true;
						node.IsOn = true;
						if (Game.GameField[node.pOut2.X, node.pOut2.Y].Type == NodeType.Cross) 
						{
							if (node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.pOut1) ||
							    node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.pOut2)) 
							{
								if (!Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
									break;
								}
							}
						} 
						if (Game.GameField[node.pOut2.X, node.pOut2.Y].Type == NodeType.Cross)
						{
							if (node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.pOut1) ||
								node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.pOut2))
							{
								if (!Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
									break;
								}
							}
						}
						if (IsPosValid(node.pOut1) && Game.GameField[node.pOut1.X, node.pOut1.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut1.X, node.pOut1.Y]);
						}
					}
				}
				break;
			case NodeType.TLink:
				if (Game.GameField[node.Position.X, node.Position.Y].IsOn)
				{
					return;
				}
				if (IsPosValid(node.pOut1) && Game.GameField[node.pOut1.X, node.pOut1.Y] != null && Game.GameField[node.pOut1.X, node.pOut1.Y].IsOn && Game.GameField[node.pOut1.X, node.pOut1.Y].Type != NodeType.Host) 
				{
					if (Game.GameField[node.pOut1.X, node.pOut1.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut1.X, node.pOut1.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn = true;
						if (Game.GameField[node.pOut1.X, node.pOut1.Y].Type == NodeType.Cross) 
						{
							if (node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.pOut1) ||
							    node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.pOut2)) 
							{
								if (!Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode1.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
								}
							}
						} 
						if (Game.GameField[node.pOut1.X, node.pOut1.Y].Type == NodeType.Cross)
						{
							if (node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.pOut1) ||
								node.Position.Equals(Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.pOut2))
							{
								if (!Game.GameField[node.pOut1.X, node.pOut1.Y].AngleNode2.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
								}
							}
						}
						// A TLink powered through pOut1 passes power on through both pOut2 and
						// pOut3.
						if (Game.GameField[node.Position.X, node.Position.Y].IsOn && IsPosValid(node.pOut2) && Game.GameField[node.pOut2.X, node.pOut2.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut2.X, node.pOut2.Y]);
						}
						if (Game.GameField[node.Position.X, node.Position.Y].IsOn && IsPosValid(node.pOut3) && Game.GameField[node.pOut3.X, node.pOut3.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut3.X, node.pOut3.Y]);
						}
					}
				}
				if (IsPosValid(node.pOut2) && Game.GameField[node.pOut2.X, node.pOut2.Y] != null && Game.GameField[node.pOut2.X, node.pOut2.Y].IsOn && Game.GameField[node.pOut2.X, node.pOut2.Y].Type != NodeType.Host) 
				{
					if (Game.GameField[node.pOut2.X, node.pOut2.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut2.X, node.pOut2.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn = true;
						if (Game.GameField[node.pOut2.X, node.pOut2.Y].Type == NodeType.Cross) 
						{
							if (node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.pOut1) ||
							    node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.pOut2)) 
							{
								if (!Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode1.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
								}
							}
						} 
						if (Game.GameField[node.pOut2.X, node.pOut2.Y].Type == NodeType.Cross)
						{
							if (node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.pOut1) ||
								node.Position.Equals(Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.pOut2))
							{
								if (!Game.GameField[node.pOut2.X, node.pOut2.Y].AngleNode2.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
								}
							}
						}

						if (Game.GameField[node.Position.X, node.Position.Y].IsOn && IsPosValid(node.pOut3) && Game.GameField[node.pOut3.X, node.pOut3.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut3.X, node.pOut3.Y]);
						}
						if (Game.GameField[node.Position.X, node.Position.Y].IsOn && IsPosValid(node.pOut1) && Game.GameField[node.pOut1.X, node.pOut1.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut1.X, node.pOut1.Y]);
						}
					}
				}
				// Through pOut3 there is no already-on guard before recursing; only the Cross test
				// can stop the recursion, via break.
				if (IsPosValid(node.pOut3) && Game.GameField[node.pOut3.X, node.pOut3.Y] != null && Game.GameField[node.pOut3.X, node.pOut3.Y].IsOn && Game.GameField[node.pOut3.X, node.pOut3.Y].Type != NodeType.Host) 
				{
					if (Game.GameField[node.pOut3.X, node.pOut3.Y].pOut1.Equals(node.Position) ||
						Game.GameField[node.pOut3.X, node.pOut3.Y].pOut2.Equals(node.Position) ||
						Game.GameField[node.pOut3.X, node.pOut3.Y].pOut3.Equals(node.Position) ||
						Game.GameField[node.pOut3.X, node.pOut3.Y].pOut4.Equals(node.Position))
					{
						Game.GameField[node.Position.X, node.Position.Y].IsOn = true;
						if (Game.GameField[node.pOut3.X, node.pOut3.Y].Type == NodeType.Cross) 
						{
							if (node.Position.Equals(Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode1.pOut1) ||
							    node.Position.Equals(Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode1.pOut2)) 
							{
								if (!Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode1.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
									break;
								}
							}
						} 
						if (Game.GameField[node.pOut3.X, node.pOut3.Y].Type == NodeType.Cross)
						{
							if (node.Position.Equals(Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode2.pOut1) ||
								node.Position.Equals(Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode2.pOut2))
							{
								if (!Game.GameField[node.pOut3.X, node.pOut3.Y].AngleNode2.IsOn) 
								{
									Game.GameField [node.Position.X, node.Position.Y].IsOn = false;
									break;
								}
							}
						}
						if (IsPosValid(node.pOut2) && Game.GameField[node.pOut2.X, node.pOut2.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut2.X, node.pOut2.Y]);
						}
						if (IsPosValid(node.pOut1) && Game.GameField[node.pOut1.X, node.pOut1.Y] != null) 
						{
							CheckConnected(Game.GameField[node.pOut1.X, node.pOut1.Y]);
						}
					}
				}
				break;
			case NodeType.Cross:
				// Refreshes the sub-node exits first, since they are read directly below and may
				// be stale after rotation.
				node.SetOuts ();
				// Each sub-path is powered independently: it must be off, and its neighbour on,
				// not a Host and pointing back at the sub-node's Position, so each sub-node's
				// Position has to be the Cross cell for neighbours' exits to match.
				if (IsPosValid (node.AngleNode1.pOut1) && Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y] != null && Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y].IsOn && !node.AngleNode1.IsOn && Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y].Type != NodeType.Host) 
				{
					if (Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y].pOut1.Equals(node.AngleNode1.Position) ||
						Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y].pOut2.Equals(node.AngleNode1.Position) ||
						Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y].pOut3.Equals(node.AngleNode1.Position) ||
						Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y].pOut4.Equals(node.AngleNode1.Position)) 
					{
						Game.GameField [node.AngleNode1.Position.X, node.AngleNode1.Position.Y].IsOn = true;
						// Either sub-path turning on marks the whole Cross on; the sub-node flags
						// then tell neighbours which path actually carries power.
						Game.GameField [node.Position.X, node.Position.Y].IsOn = true;
						node.IsOn = true;
						node.AngleNode1.IsOn = true;
						// Recursion goes out through the sub-path's other exit only, leaving the
						// other path untouched.
						if (IsPosValid (node.AngleNode1.pOut2) && Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y] != null) {
							CheckConnected (Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y]);
						}
					}
				}
				if (IsPosValid (node.AngleNode1.pOut2) && Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y] != null && Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y].IsOn && !node.AngleNode1.IsOn&& Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y].Type != NodeType.Host) 
				{
					if (Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y].pOut1.Equals(node.AngleNode1.Position) ||
						Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y].pOut2.Equals(node.AngleNode1.Position) ||
						Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y].pOut3.Equals(node.AngleNode1.Position) ||
						Game.GameField [node.AngleNode1.pOut2.X, node.AngleNode1.pOut2.Y].pOut4.Equals(node.AngleNode1.Position)) 
					{
						Game.GameField [node.AngleNode1.Position.X, node.AngleNode1.Position.Y].IsOn = true;
						Game.GameField [node.Position.X, node.Position.Y].IsOn = true;
						node.IsOn = true;
						node.AngleNode1.IsOn = true;
						if (IsPosValid (node.AngleNode1.pOut1) && Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y] != null) 
						{
							CheckConnected (Game.GameField [node.AngleNode1.pOut1.X, node.AngleNode1.pOut1.Y]);
						}
					}
				}

				if (IsPosValid (node.AngleNode2.pOut1) && Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y] != null && Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y].IsOn && !node.AngleNode2.IsOn && Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y].Type != NodeType.Host) 
				{

					if (Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y].pOut1.Equals(node.AngleNode2.Position) ||
						Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y].pOut2.Equals(node.AngleNode2.Position) ||
						Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y].pOut3.Equals(node.AngleNode2.Position) ||
						Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y].pOut4.Equals(node.AngleNode2.Position)) 
					{
						Game.GameField [node.AngleNode2.Position.X, node.AngleNode2.Position.Y].IsOn = true;
						Game.GameField [node.Position.X, node.Position.Y].IsOn = true;
						node.IsOn = true;
						node.AngleNode2.IsOn = true;
						if (IsPosValid (node.AngleNode2.pOut2) && Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y] != null) 
						{
							CheckConnected (Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y]);
						}
					}
				}
				if (IsPosValid (node.AngleNode2.pOut2) && Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y] != null && Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y].IsOn && !node.AngleNode2.IsOn && Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y].Type != NodeType.Host) 
				{
					if (Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y].pOut1.Equals(node.AngleNode2.Position) ||
						Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y].pOut2.Equals(node.AngleNode2.Position) ||
						Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y].pOut3.Equals(node.AngleNode2.Position) ||
						Game.GameField [node.AngleNode2.pOut2.X, node.AngleNode2.pOut2.Y].pOut4.Equals(node.AngleNode2.Position)) 
					{
						Game.GameField [node.AngleNode2.Position.X, node.AngleNode2.Position.Y].IsOn = true;
						Game.GameField [node.Position.X, node.Position.Y].IsOn = true;
						node.IsOn = true;
						node.AngleNode2.IsOn = true;
						if (IsPosValid (node.AngleNode2.pOut1) && Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y] != null) 
						{
							CheckConnected (Game.GameField [node.AngleNode2.pOut1.X, node.AngleNode2.pOut1.Y]);
						}
					}
				}

				break;
		}
	}

	/// <summary>
	/// Two nodes are equal when they sit on the same cell, whatever their type; List.Contains in
	/// the generating constructor depends on this.
	/// </summary>
	public override bool Equals (object obj)
	{
		return ( (obj as Node).Position.X == Position.X && (obj as Node).Position.Y == Position.Y);
	}

	public override int GetHashCode ()
	{
		// Equal positions give equal hashes, as Equals requires; different cells can share one,
		// e.g. (1,2) and (2,1) both give 3.
		return Position.X + Position.Y;
	}
}
