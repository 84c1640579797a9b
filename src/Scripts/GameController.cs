/*
 * Runs a round and the match around it. While GameOver is false, each frame counts the objects
 * tagged Player. None left means a tie and one left means a winner. Either result sets GameOver,
 * credits the winner's score, moves the HUD to the origin and fills its text. Two seconds later
 * AllowRestart permits a Start press. That press loads Credits if someone has reached MAX_SCORE,
 * and otherwise reloads Game. ResetGame and ResetScore are static so the main menu can clear the
 * match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    /// <summary>
    /// This field is static, so it survives the Game scene reload. It is cleared when a restart is
    /// taken and set again two seconds after the next round ends.
    /// </summary>
    public static bool bCanRestartNewRound;

    void Start() {
        GameConstants.GameOver = false;
    }

    void Update() {
        if (!GameConstants.GameOver) {
            CheckForPlayersAlive();
        } else {
            CheckForRoundRestart();
        }
    }

    void CheckForPlayersAlive() {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // This only runs while GameOver is false, and both branches set it. So each round's
        // result, score increment and AllowRestart timer happen once.
        if (players.Length == 0) {
            TieGame();
            this.Invoke("AllowRestart", 2);
        } else if (players.Length == 1) {
            ShowWinner(players[0].GetComponent<PlayerController>().GetPlayerNum());
            this.Invoke("AllowRestart", 2);
        }
    }

    void TieGame() {
        GameConstants.GameOver = true;
        MoveHUD();
        ChangeHUDText(0, false);
    }

    void ShowWinner(int player) {
        GameConstants.GameOver = true;
        // Player numbers are 1-based, hence the -1. For example, player 2's wins are stored in
        // PlayerScores[1].
        GameConstants.PlayerScores[player - 1]++;
        MoveHUD();
        ChangeHUDText(player, true);
    }

    void MoveHUD() {
        GameObject HUD = GameObject.FindGameObjectWithTag("HUD");
        HUD.transform.position = new Vector3(0, 0, 0);
    }

    void ChangeHUDText(int player, bool win) {
        string text = string.Empty;

        if (win) {
            if (player == 1)
                text = "<color=#00ffffff>Player " + player + "</color> wins";
            else if (player == 2)
                text = "<color=#ff00ffff>Player " + player + "</color> wins";
            else if (player == 3)
                text = "<color=#00ff00ff>Player " + player + "</color> wins";
            else if (player == 4)
                text = "<color=#ffff00ff>Player " + player + "</color> wins";
            else
                text = "Player " + player + " wins";

            // With MAX_SCORE at 3, player 2's third win reads "Player 2 wins!!"; an earlier win
            // adds " this round!!" instead.
            if (GameConstants.PlayerScores[player - 1] == GameConstants.MAX_SCORE) {
                text += "!!";
            } else {
                text += " this round!!";
            }
        } else {
            text = "It is a tied game.";
        }

        text += "\n\n\n";

        text += "Scores:\n";
        // Only players who joined in the main menu get a score line.
        if (MainMenuController.activePlayers[0]) {
            text += "<color=#00ffffff>Player 1</color>: " + GameConstants.PlayerScores[0] + "\n";
        }
        if (MainMenuController.activePlayers[1]) {
            text += "<color=#ff00ffff>Player 2</color>: " + GameConstants.PlayerScores[1] + "\n";
        }
        if (MainMenuController.activePlayers[2]) {
            text += "<color=#00ff00ff>Player 3</color>: " + GameConstants.PlayerScores[2] + "\n";
        }
        if (MainMenuController.activePlayers[3]) {
            text += "<color=#ffff00ff>Player 4</color>: " + GameConstants.PlayerScores[3] + "\n";
        }
        text += "\n\n";

        text += "Press Start to Continue.";

        GameObject hudText = GameObject.FindGameObjectWithTag("Text");
        hudText.GetComponent<Text>().text = text;
    }

    void CheckForRoundRestart() {
        if (GameConstants.GameOver && bCanRestartNewRound) {
            if (Input.GetKeyDown(KeyCode.Joystick1Button7) || Input.GetKeyDown(KeyCode.Joystick2Button7) || Input.GetKeyDown(KeyCode.Joystick3Button7) || Input.GetKeyDown(KeyCode.Joystick4Button7)) {
                bCanRestartNewRound = false;
                bool winner = false;
                for (int i = 0; i < 4; i++) {
                    // Any player at MAX_SCORE ends the match; otherwise the loaded Game scene
                    // starts the next round with scores kept.
                    if (GameConstants.PlayerScores[i] == GameConstants.MAX_SCORE) {
                        winner = true;
                    }
                }
                if (winner) {
                    Application.LoadLevel("Credits");
                } else {
                    Application.LoadLevel("Game");
                }
            }
        }
    }

    void AllowRestart() {
        bCanRestartNewRound = true;
    }

    public static void ResetGame() {
        // Called from the main menu's Start, so each new match begins with zero scores.
        GameConstants.GameOver = false;
        ResetScore();
    }

    public static void ResetScore() {
        for (int i = 0; i < 4; i++) {
            GameConstants.PlayerScores[i] = 0;
        }
    }
}
