/*
 * The player's saved choices, one shared object: the game's menu sets Level and the scripts read
 * it to pick their branch.
 */
public class Preferences
{
	public static Preferences Instance = new Preferences();
	public int Level;
}
