/// <summary>
/// The kinds of tile. The first three stay in this order: the generator picks among them with
/// (NodeType)Random.Range(0, 2) and (0, 3).
/// </summary>
public enum NodeType
{
	StraightLink,
	AngleLink,
	TLink,
	Host,
	Source,
	Cross
}
