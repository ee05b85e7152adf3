/// <summary>
/// The level packs. The numbers are those of the level files' paths and of Game.LevelString
/// ("2-4" is Normal level 4).
/// </summary>
public enum Difficulties
{
	Easy = 1,
	Normal,
	Hard,
	VeryHard,
	EasyHard,
	NormalHard,
	EasyInvis,
	NormalInvis,
	HardInvis,
	EasyGreedy = 10
}
