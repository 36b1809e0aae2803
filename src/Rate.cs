/*
 * Remembers whether the player has rated the game: 1 once rated, 0 before.
 */
public class Rate
{
	public static int alreadyRated = 0;
}
