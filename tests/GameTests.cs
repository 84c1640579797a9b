/*
 * Plays the game end to end through Program.Execute, using the same commands the console accepts,
 * and checks objects, colours, positions, HUD text and scene changes. The static constructor
 * registers the scenes and prefabs once. The instance constructor runs before every test and
 * resets input, game state and the joined players, because all of these are static and carry over.
 * Each test loads its scene directly and times events in 1/60 s frames, and parallel runs are off
 * because every test shares the one engine.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    static GameTests() {
        Program.Setup();
    }

    public GameTests() {
        Input.ResetInputAxes();
        GameController.ResetGame();
        GameController.bCanRestartNewRound = false;
        // Only players 1 and 2 count as joined, which is why tests that load Game directly find no
        // Player3.
        MainMenuController.activePlayers = new[] { true, true, false, false };
    }

    /// <summary>
    /// Commands run in order and each finishes its frames before the next starts, so a press only
    /// takes effect through the wait that follows it.
    /// </summary>
    static void Play(params string[] commands) {
        foreach (string command in commands) {
            Program.Execute(command);
        }
    }

    /// <summary>
    /// Returns the first live object with that name, or null once the object has been destroyed and
    /// removed at the end of a frame. Copies made by Instantiate carry the suffix (Clone).
    /// </summary>
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name);
    static Color ColorOf(string name) => Find(name).GetComponent<SpriteRenderer>().color;
    static string HudText => Find("HUDText").GetComponent<Text>().text;

    /// <summary>
    /// wait 0.9 runs 54 frames before the shot. Input.NextFrame moves pressed keys into the down
    /// set at the start of a frame, so GetKeyDown sees the press in the first of the three frames
    /// that wait 0.05 runs.
    /// </summary>
    static void StartRoundAndFire() {
        SceneManager.LoadScene("Game");
        Play("wait 0.9", "axis HorizontalShoot 1", "press Joystick1Button5", "wait 0.05");
    }

    [Fact]
    public void SplashFadesTheLogoInAndOutThenLoadsTheMainMenu() {
        // In 60 fps frames: after 30, then 90 more, then 90 more, the logo is checked black, white
        // and half faded. After 0.95 s more (4.45 s in all) the splash is still up, and 0.05 s
        // later (4.5 s) the deferred scene change has happened.
        SceneManager.LoadScene("Splash");
        Play("wait 0.5");
        Assert.Equal(0, ColorOf("Logo").r);
        Play("wait 1.5");
        Assert.Equal(1, ColorOf("Logo").r);
        Play("wait 1.5");
        Assert.InRange(ColorOf("Logo").r, 0.4f, 0.6f);
        Play("wait 0.95");
        Assert.Equal("Splash", SceneManager.activeScene);
        Play("wait 0.05");
        Assert.Equal("MainMenu", SceneManager.activeScene);
    }

    [Fact]
    public void MenuJoinsPlayersAndStartsTheGameOnlyWithTwoOrMore() {
        SceneManager.LoadScene("MainMenu");
        // Player 1 joins with Button4 and presses Start alone, which must not leave the menu. The
        // Horizontal axis moves Player1 off -3, while Horizontal2, set for the not yet joined
        // Player2, leaves it at -1. Expected colours use 0 to 255 component values.
        Play("axis Horizontal 1", "axis Horizontal2 1", "press Joystick1Button4", "wait 0.2", "press Joystick1Button7", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.activeScene);
        Assert.Equal(new Color(0, 255, 255), ColorOf("Player1"));
        Assert.True(Find("Player1").transform.position.x > -3);
        Assert.Equal(-1, Find("Player2").transform.position.x);
        // Player 2 joins with Button5 this time, and with two players Start loads Game, which
        // holds only the joined Player1 and Player2.
        Play("press Joystick2Button5", "wait 0.1", "press Joystick2Button7", "wait 0.1");
        Assert.Equal("Game", SceneManager.activeScene);
        Assert.Equal(new[] { "Player1", "Player2" }, GameObject.FindGameObjectsWithTag("Player").Select(go => go.name));
    }

    [Fact]
    public void OnlyTheJoinedPlayersPlayAndShowInTheScores() {
        SceneManager.LoadScene("MainMenu");
        // Players 1 and 3 join and Start is pressed. After 0.9 s player 1 fires along
        // VerticalShoot -1 from (-6, 4), and the HUD scores 1 for player 1 and lists only players
        // 1 and 3.
        Play("press Joystick1Button4", "press Joystick3Button4", "wait 0.1", "press Joystick1Button7", "wait 0.9", "axis VerticalShoot -1", "press Joystick1Button5", "wait 0.5");
        Assert.Contains("Player 1</color>: 1\n<color=#00ff00ff>Player 3</color>: 0\n\n", HudText);
    }

    [Fact]
    public void AShotLeavesALaserFlyingTheAimedWayInTheShootersColour() {
        StartRoundAndFire();
        // Light2 carries Player2's colour at half alpha, and Player3 is absent because it never
        // joined.
        Assert.Equal(new Color(255, 0, 127) { a = 0.5f }, ColorOf("Light2"));
        Assert.Null(Find("Player3"));
        Vector3 start = Find("Laser(Clone)").transform.position;
        Play("wait 0.05");
        Vector3 now = Find("Laser(Clone)").transform.position;
        // Over 0.05 s (3 frames) the laser moves right from a start already past the shooter's x
        // of -6, and its y stays the same to three decimals.
        Assert.True(now.x > start.x && start.x > -6);
        Assert.Equal(start.y, now.y, 3);
        Assert.Equal(new Color(0, 255, 255), ColorOf("Laser(Clone)"));
        Assert.True(ColorOf("Player1").a > 0.3f);
        // The shot effect appears at the camera position (0, 0, -10), not at the shooter.
        Assert.Equal(new Vector3(0, 0, -10), Find("ShotFX(Clone)").transform.position);
    }

    [Fact]
    public void AnEnemyLaserKillsThePlayerItHitsAndShakesTheCamera() {
        StartRoundAndFire();
        // 0.4 s more carries the laser across the 12 units from Player1 (-6, 4) to Player2 (6, 4).
        // Both are then gone, the camera has left its resting position, and both death effects
        // take the victim's colour.
        Play("wait 0.4");
        Assert.Null(Find("Player2"));
        Assert.Null(Find("Laser(Clone)"));
        Assert.NotEqual(new Vector3(0, 0, -10), Find("Main Camera").transform.position);
        Assert.Equal(new Color(255, 0, 127), Find("DeathParticles(Clone)").GetComponent<ParticleSystem>().startColor);
        Assert.Equal(new Color(255, 0, 127), Find("DeathParticles1(Clone)").GetComponent<ParticleSystem>().startColor);
        // By now more than ShotFX's 0.5 s destroyTimer has passed since the shot.
        Play("wait 0.1");
        Assert.Null(Find("ShotFX(Clone)"));
    }

    [Fact]
    public void TheLastPlayerStandingScoresAndStartAfterTwoSecondsPlaysTheNextRound() {
        StartRoundAndFire();
        Play("wait 0.5");
        // The round's end brings the HUD from y 20 down to the origin.
        Assert.Equal(new Vector3(0, 0, 0), Find("HUD").transform.position);
        Assert.StartsWith("<color=#00ffffff>Player 1</color> wins this round!!", HudText);
        Assert.Contains("Player 1</color>: 1\n<color=#ff00ffff>Player 2</color>: 0\n\n", HudText);
        // Start is ignored about one second after the round ends and accepted a second later. The
        // next round then rebuilds Player2 and keeps the score.
        Play("press Joystick1Button7", "wait 1");
        Assert.Null(Find("Player2"));
        Play("wait 1", "press Joystick1Button7", "wait 0.1");
        Assert.NotNull(Find("Player2"));
        Assert.Equal(1, GameConstants.PlayerScores[0]);
    }

    [Fact]
    public void TheThirdWinEndsTheGameInTheCredits() {
        // Preset to two wins, so this round's win is the third and ends the game.
        GameConstants.PlayerScores[0] = 2;
        StartRoundAndFire();
        Play("wait 2.5");
        Assert.StartsWith("<color=#00ffffff>Player 1</color> wins!!", HudText);
        Play("press Joystick1Button7", "wait 0.1");
        Assert.Equal("Credits", SceneManager.activeScene);
    }

    [Fact]
    public void CreditsGoBackToTheMainMenuWithScoresResetAndFourPlayers() {
        GameConstants.PlayerScores[0] = 3;
        SceneManager.LoadScene("Credits");
        // Start seen about 1.82 s into the credits (frame 109) is ignored. The one at about 2.12 s
        // (frame 127) returns to the menu, which resets the scores and builds all four menu
        // players.
        Play("wait 1.8", "press Joystick1Button7", "wait 0.1");
        Assert.Equal("Credits", SceneManager.activeScene);
        Play("wait 0.2", "press Joystick1Button7", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.activeScene);
        Assert.Equal(0, GameConstants.PlayerScores[0]);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Player").Length);
    }

    [Fact]
    public void MusicStartsInTheMenuAndCarriesOnIntoTheGame() {
        SceneManager.LoadScene("MainMenu");
        // 1 s in the menu, then 0.1 s, then 0.5 s into the game make 1.6 s. LoadScene replaced
        // every object, yet the game's Music object reports a time in that range.
        Play("wait 1", "press Joystick1Button4", "press Joystick2Button4", "wait 0.1", "press Joystick1Button7", "wait 0.5");
        Assert.Equal("Game", SceneManager.activeScene);
        Assert.InRange(Find("Music").GetComponent<AudioSource>().time, 1.5f, 1.7f);
    }

    [Fact]
    public void ASecondShotWithinTheCooldownDoesNothing() {
        StartRoundAndFire();
        // A second shot, on Button4, 0.05 s after the first leaves a single laser in the scene.
        Play("press Joystick1Button4", "wait 0.1");
        Assert.Single(GameObject.FindGameObjectsWithTag("Laser"));
    }

    [Fact]
    public void AnAimTiltUnderNinetyPercentKeepsTheLastAngle() {
        SceneManager.LoadScene("Game");
        // A full left aim gives 180 degrees. A pure vertical tilt of 0.8 is under 0.9 in magnitude
        // and leaves the angle at 180.
        Play("axis HorizontalShoot -1", "wait 0.1");
        Assert.Equal(180, Find("Player1").transform.eulerAngles.z);
        Play("axis HorizontalShoot 0", "axis VerticalShoot 0.8", "wait 0.1");
        Assert.Equal(180, Find("Player1").transform.eulerAngles.z);
    }

    [Fact]
    public void TheShootersOwnLaserPassesThroughItAndAWallEndsALaser() {
        SceneManager.LoadScene("Game");
        // Player1 at (-6, 4) fires left. The laser overlaps its own shooter without killing it,
        // then meets the wall whose inner edge is at x -8.5 and is gone within 0.1 s more.
        Play("wait 0.9", "axis HorizontalShoot -1", "press Joystick1Button5", "wait 0.05");
        Assert.NotNull(Find("Player1"));
        Assert.NotNull(Find("Laser(Clone)"));
        Play("wait 0.1");
        Assert.Null(Find("Laser(Clone)"));
    }

    [Fact]
    public void PlayersKillingEachOtherAtOnceTieTheRound() {
        SceneManager.LoadScene("Game");
        // Player1 aims right and Player2 aims left, and both fire in the same frame, so both
        // lasers land and neither player is left standing.
        Play("wait 0.9", "axis HorizontalShoot 1", "axis HorizontalShoot2 -1", "press Joystick1Button5", "press Joystick2Button5", "wait 0.5");
        Assert.StartsWith("It is a tied game.", HudText);
    }

    [Fact]
    public void APlayerFadesToDarkAndAnEnemyLaserPassingNearLightsIt() {
        SceneManager.LoadScene("Game");
        // After 1.1 s Player2 has faded almost to dark. Player1 then fires right with a slight
        // VerticalShoot tilt of -0.083, so the laser passes near Player2 at (6, 4) without hitting
        // it.
        Play("wait 1.1", "axis HorizontalShoot 1", "axis VerticalShoot -0.083", "press Joystick1Button5");
        Assert.True(ColorOf("Player2").a < 0.02f);
        float brightest = 0;
        // Samples the alpha once per frame for 30 frames (0.0167 s rounds to one frame) and keeps
        // the peak, which the passing light must raise into the range 0.3 to 0.6.
        for (int i = 0; i < 30; i++) {
            Play("wait 0.0167");
            brightest = Math.Max(brightest, ColorOf("Player2").a);
        }
        Assert.InRange(brightest, 0.3f, 0.6f);
    }
}
