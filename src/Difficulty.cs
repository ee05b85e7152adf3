/// <summary>
/// Has a single member, Easy, which as the first member is 0.
/// </summary>
public enum Difficulty
{
	Easy
}
