// The engine's part: builds the game's scenes and prefabs on the Unity stand-in, feeds typed joystick input, runs the frames and prints the scene as text.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Console driver: Main reads one command per line and Execute turns each one into input calls or
/// engine frames, while the scene builders below are registered by Setup and run by
/// SceneManager.LoadScene.
/// </summary>
public static class Program {
    /// <summary>
    /// Fixed step of one sixtieth of a second, used for every engine frame so that runs repeat
    /// exactly; wait converts seconds into a whole number of these frames.
    /// </summary>
    const float frameTime = 1f / 60;

    /// <summary>
    /// Setup must come first, because LoadScene looks the name up among the registered scenes and
    /// would throw for Splash otherwise. The loop ends at end of input, when ReadLine returns null.
    /// </summary>
    public static void Main() {
        Setup();
        SceneManager.LoadScene("Splash");
        string line;
        while ((line = Console.ReadLine()) != null) {
            Execute(line);
        }
    }

    /// <summary>
    /// Registers the four scene builders by name, then the prefabs that Resources.Load hands out.
    /// Each prefab is made with new GameObject, which puts it into Engine.objects. Resources.Add
    /// takes it out again, so it is never ticked, collided or shown and is only copied by
    /// Instantiate.
    /// </summary>
    public static void Setup() {
        AddScene("Splash", BuildSplash);
        AddScene("MainMenu", BuildMainMenu);
        AddScene("Game", BuildGame);
        AddScene("Credits", BuildCredits);

        GameObject laser = new GameObject("Laser");
        laser.tag = "Laser";
        laser.AddComponent<LaserController>();
        laser.AddComponent<SpriteRenderer>();
        laser.AddComponent<Rigidbody2D>();
        // The laser gets a 0.3 by 0.3 box instead of the default 1 by 1. Its Rigidbody2D is what
        // lets Engine.Physics report its overlaps with players and walls, which have none.
        laser.AddComponent<Collider2D>().size = new Vector2(0.3f, 0.3f);
        Resources.Add("Prefabs/Laser", laser);
        // Both death effects get a ParticleSystem and a one-second destroyTimer; ShotFX has no
        // particles and half a second.
        Resources.Add("Prefabs/DeathParticles", Effect("DeathParticles", 1f, true));
        Resources.Add("Prefabs/DeathParticles1", Effect("DeathParticles1", 1f, true));
        Resources.Add("Prefabs/ShotFX", Effect("ShotFX", 0.5f, false));
    }

    /// <summary>
    /// Splitting with RemoveEmptyEntries ignores extra spaces, and a blank line gives the empty
    /// command, which prints nothing. Each form checks its word count and that its argument parses,
    /// and anything that fails falls through to the usage message.
    /// </summary>
    public static void Execute(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "press" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key)) {
            Input.Press(key);
        } else if (command == "axis" && words.Length == 3 && TryParse(words[2], out float value)) {
            Input.SetAxis(words[1], value);
        } else if (command == "wait" && words.Length == 2 && TryParse(words[1], out float seconds)) {
            // Rounds to the nearest whole frame: wait 0.05 runs 3 frames, wait 0.9 runs 54 and
            // wait 0.0167 runs 1 (1.002 rounded). Anything under half a frame, or negative, runs
            // none.
            for (int frames = (int)Math.Round(seconds / frameTime); frames > 0; frames--) {
                Engine.Frame(frameTime);
            }
        } else if (command == "show" && words.Length == 1) {
            Show();
        } else if (command != "") {
            Console.WriteLine("Unknown command: " + line + " (press KEY, axis NAME VALUE, wait SECONDS, show)");
        }
    }

    /// <summary>
    /// Invariant culture keeps the decimal separator a dot whatever the machine's locale, and
    /// NumberStyles.Float accepts a sign, a decimal point and an exponent.
    /// </summary>
    static bool TryParse(string word, out float value) {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Prints one line per live object in Engine.objects order, which is creation order. Each line
    /// has the name, tag and position, then the sprite colour, particle colour and music time for
    /// whichever of those components the object has, and any Text on the lines that follow.
    /// </summary>
    static void Show() {
        foreach (GameObject go in Engine.objects) {
            string line = go.name + " [" + go.tag + "] " + go.transform.position;
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null) {
                line += " " + sprite.color;
            }
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            if (particles != null) {
                line += " particles " + particles.startColor;
            }
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null) {
                line += FormattableString.Invariant($" music at {audio.time:0.00} s");
            }
            Text text = go.GetComponent<Text>();
            if (text != null && text.text != null) {
                line += "\n" + text.text;
            }
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Wraps each builder so that every load prints the scene name first. LoadScene has already
    /// cleared Engine.objects when the builder runs, so the scene holds only what the builder
    /// creates.
    /// </summary>
    static void AddScene(string name, Action build) {
        SceneManager.AddScene(name, () => {
            Console.WriteLine("Scene: " + name);
            build();
        });
    }

    static void BuildSplash() {
        GameObject logo = new GameObject("Logo");
        logo.AddComponent<SpriteRenderer>();
        logo.AddComponent<FadeIn>().time = 1f;
        logo.AddComponent<FadeOut>();
        logo.AddComponent<SplashLogoController>();
    }

    /// <summary>
    /// The menu players sit in a row at x -3, -1, 1 and 3, and because they are flagged for the
    /// menu they get no collider and no light.
    /// </summary>
    static void BuildMainMenu() {
        MainMenuController menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        Camera(false);
        menu.player1 = Player(1, -3, 0, true);
        menu.player2 = Player(2, -1, 0, true);
        menu.player3 = Player(3, 1, 0, true);
        menu.player4 = Player(4, 3, 0, true);
        Music(1);
    }

    /// <summary>
    /// Players start at the corners (±6, ±4). The side walls are 1 wide and 13 tall at x ±9, and
    /// the top and bottom walls are 19 wide and 1 tall at y ±6, so the box spans x -9.5 to 9.5 and
    /// y -6.5 to 6.5. Walls and players have no Rigidbody2D, so they register overlaps only with a
    /// laser.
    /// </summary>
    static void BuildGame() {
        Camera(true);
        Player(1, -6, 4, false);
        Player(2, 6, 4, false);
        Player(3, -6, -4, false);
        Player(4, 6, -4, false);
        Wall(-9, 0, 1, 13);
        Wall(9, 0, 1, 13);
        Wall(0, 6, 19, 1);
        Wall(0, -6, 19, 1);
        GameObject hud = new GameObject("HUD");
        hud.tag = "HUD";
        // The HUD starts off screen at y 20. HUDText is created at the origin and then parented,
        // and Transform.position keeps that zero local offset, so the text follows the HUD, here
        // at (0, 20, 0).
        hud.transform.position = new Vector3(0, 20, 0);
        GameObject text = new GameObject("HUDText");
        text.tag = "Text";
        text.AddComponent<Text>();
        text.transform.parent = hud.transform;
        new GameObject("GameController").AddComponent<GameController>();
        Music(2);
    }

    static void BuildCredits() {
        new GameObject("Credits").AddComponent<CreditsController>();
        Music(3);
    }

    static void Camera(bool bShakes) {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        if (bShakes) {
            // ScreenShake is handed the camera's resting position (0, 0, -10), and only the game
            // scene's camera gets one.
            camera.AddComponent<ScreenShake>().initialPosition = camera.transform.position;
        }
    }

    static GameObject Player(int playerNum, float x, float y, bool bIsInMainMenu) {
        GameObject player = new GameObject("Player" + playerNum);
        player.tag = "Player";
        player.transform.position = new Vector3(x, y, 0);
        player.AddComponent<SpriteRenderer>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.playerNum = playerNum;
        controller.bIsInMainMenu = bIsInMainMenu;
        // Game players get a 1 by 1 collider and a child Light object. As with HUDText, the light
        // is created at the origin before it is parented, so it sits exactly on the player.
        if (!bIsInMainMenu) {
            player.AddComponent<Collider2D>();
            GameObject light = new GameObject("Light" + playerNum);
            light.AddComponent<SpriteRenderer>();
            light.AddComponent<LightController>();
            light.transform.parent = player.transform;
        }
        return player;
    }

    static void Wall(float x, float y, float width, float height) {
        GameObject wall = new GameObject("Wall");
        wall.tag = "Wall";
        wall.transform.position = new Vector3(x, y, 0);
        // Size is the full width and height centred on the position, since Overlaps compares the
        // distance against half the summed sizes.
        wall.AddComponent<Collider2D>().size = new Vector2(width, height);
    }

    static void Music(int level) {
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        // The menu, game and credits scenes each build their own Music object, with levels 1, 2
        // and 3.
        music.AddComponent<InfiniteMusic>().level = level;
    }

    /// <summary>
    /// Builds an effect prefab; the caller passes it to Resources.Add, which removes it from the
    /// live objects.
    /// </summary>
    static GameObject Effect(string name, float destroyTimer, bool bParticles) {
        GameObject effect = new GameObject(name);
        if (bParticles) {
            effect.AddComponent<ParticleSystem>();
        }
        effect.AddComponent<Destroy>().destroyTimer = destroyTimer;
        return effect;
    }
}
