// Where the game is: menus, a match in play, or a match that has ended.
public enum GameState
{
	Menus,
	Playing,
	End
}
