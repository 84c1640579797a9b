/*
 * Runs the join screen. Pressing either shoulder button (Button4 or Button5) on a pad marks that
 * player active and colors their sprite. Any pad's Start then loads Game, but only once at least
 * two players have joined. Start creates a fresh activePlayers array and resets the match.
 * PlayerController and GameController read that array later.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
    /// <summary>
    /// A static array, so it outlives the scene change. Game-scene players use it to remove
    /// themselves if they did not join. The HUD uses it to choose which scores to show.
    /// </summary>
    public static bool[] activePlayers;
    private int numActivePlayers;
    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    public GameObject player4;

	void Start () {
        numActivePlayers = 0;
        activePlayers = new bool[4];
        GameController.ResetGame();
        GameConstants.NumPlayers = 4;
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Joystick1Button4) || Input.GetKeyDown(KeyCode.Joystick1Button5)) {
            // Repeat presses are ignored, so each pad is counted once and numActivePlayers stays
            // between 0 and 4.
            if (!activePlayers[0]) {
                activePlayers[0] = true;
                player1.GetComponent<PlayerController>().ApplyPlayerColor();
                numActivePlayers++;
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick2Button4) || Input.GetKeyDown(KeyCode.Joystick2Button5)) {
            if (!activePlayers[1]) {
                activePlayers[1] = true;
                player2.GetComponent<PlayerController>().ApplyPlayerColor();
                numActivePlayers++;
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick3Button4) || Input.GetKeyDown(KeyCode.Joystick3Button5)) {
            if (!activePlayers[2]) {
                activePlayers[2] = true;
                player3.GetComponent<PlayerController>().ApplyPlayerColor();
                numActivePlayers++;
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick4Button4) || Input.GetKeyDown(KeyCode.Joystick4Button5)) {
            if (!activePlayers[3]) {
                activePlayers[3] = true;
                player4.GetComponent<PlayerController>().ApplyPlayerColor();
                numActivePlayers++;
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick1Button7) || Input.GetKeyDown(KeyCode.Joystick2Button7) || Input.GetKeyDown(KeyCode.Joystick3Button7) || Input.GetKeyDown(KeyCode.Joystick4Button7)) {
            // With one or no players joined, Start does nothing.
            if (numActivePlayers > 1) {
                GameConstants.NumPlayers = numActivePlayers;
                Application.LoadLevel("Game");
            }
        }
    }
}
