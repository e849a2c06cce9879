/*
 * Holds one process-wide flag, read and written through the GameRunning property.
 */
using UnityEngine;

public static class GameState
{
	private static bool gamerunning;

	public static bool GameRunning { get { return gamerunning; } set { gamerunning = value; } }
}
