// The kinds of game mode (the order is fixed).
public enum GameType
{
	Deathmatch,
	Survival,
	Solo
}
