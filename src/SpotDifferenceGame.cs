/// <summary>
/// Holds only the GameType enum, naming three kinds of round.
/// </summary>
public class SpotDifferenceGame
{
	public enum GameType
	{
		DIFFERENT,
		BIGGEST,
		MISSING
	}
}
