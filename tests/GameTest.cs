using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world holding the start's prefabs and scenes (start/World.cs).
public abstract class GameTest
{
	protected GameTest()
	{
		EngineHost.Reset();
		World.Load();
	}

	// The persistent GAME root, as the menu scene brings it.
	protected static GAME Game()
	{
		Object.Instantiate(World.GameRoot);
		return GAME.instance;
	}

	// Into a match the way the map button goes: mode, map, join, then the frames until the local player is up.
	protected static PlayerController Match(GameType type)
	{
		Game().SetGameMode(type);
		GAME.instance.SetMap(World.Arena);
		GAME.instance.JoinOrCreateMatch();
		for (int i = 0; i < 10 && !PlayerController.instance; i++)
			EngineHost.Frame();
		return PlayerController.instance;
	}
}
