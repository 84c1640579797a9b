/*
 * Runs the credits screen. For its first two seconds it ignores input. After that, the Start
 * button (Button7) on any of the four pads loads MainMenu. It also sets NumPlayers back to 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsController : MonoBehaviour {

    bool bCanChangeScreen;

    void Start() {
        this.Invoke("AllowScreenChange", 2);
        GameConstants.NumPlayers = 4;
    }

    void Update() {
        if (bCanChangeScreen) {
            if (Input.GetKeyDown (KeyCode.Joystick1Button7) || Input.GetKeyDown (KeyCode.Joystick2Button7) || Input.GetKeyDown (KeyCode.Joystick3Button7) || Input.GetKeyDown (KeyCode.Joystick4Button7)) {
                Application.LoadLevel("MainMenu");
            }
        }
    }

    void AllowScreenChange() {
        bCanChangeScreen = true;
    }
}
