/// <summary>
/// A board cell: X is the row, Y the column. Two points are equal when both match.
/// </summary>
public struct Point
{
	public int X;
	public int Y;

	public Point (int x, int y)
	{
		X = x;
		Y = y;
	}

	public override bool Equals (object obj)
	{
		return obj is Point && ((Point)obj).X == X && ((Point)obj).Y == Y;
	}

	public override int GetHashCode ()
	{
		return X * 31 + Y;
	}
}
