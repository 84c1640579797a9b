/*
 * Static values shared across scenes: the game-over flag, the player count, four round-win tallies
 * and the number of wins needed.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour {
    public static bool GameOver = false;
    public static int NumPlayers = 3;
    public static int[] PlayerScores = new int[4];
    public static int MAX_SCORE = 3;
}
