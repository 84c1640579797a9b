/*
 * Controls one player ship. Start picks the axis names, buttons and color for playerNum 1 to 4. It
 * then loads the laser prefab and arms the first shot after the cooldown. In the game scene, it
 * also applies the color and removes the ship if that player did not join. Each frame the ship
 * moves with one stick and aims with the other. A shoulder button fires a laser that carries
 * playerNum and the ship's color. The ship's alpha rises when enemy lasers are near or when it
 * shoots, then fades. LaserController calls Die and GetPlayerColor.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public int playerNum;
    public float currentAngle;
    public bool bIsInMainMenu;
    private string axisH;
    private string axisV;
    private string axisShootH;
    private string axisShootV;
    private KeyCode shootKey;
    private KeyCode shootKey2;
    private KeyCode startKey;
    private Color color;

    /// <summary>
    /// This stays false until AllowShooting runs, which is shootingCooldown (0.8 s) after Start and
    /// after each shot.
    /// </summary>
    private bool bCanShoot;
    private GameObject clone;
    private Object laser;

    private float speed = 3f;
    private float laserSpeed = 30f;
    private float laserDistanceMult = 0.5f;
    private float shootingCooldown = 0.8f;
    private float lightDistance = 2f;
    private float fadeMultiplier = 1f;
    private float shootingFade = 0.5f;

	void Start () {
        if (playerNum == 1) {
            axisH = "Horizontal";
            axisV = "Vertical";
            axisShootH = "HorizontalShoot";
            axisShootV = "VerticalShoot";
            shootKey = KeyCode.Joystick1Button4;
            shootKey2 = KeyCode.Joystick1Button5;
            startKey = KeyCode.Joystick1Button7;
            color = new Color(0, 255, 255);
        } else if (playerNum == 2) {
            axisH = "Horizontal2";
            axisV = "Vertical2";
            axisShootH = "HorizontalShoot2";
            axisShootV = "VerticalShoot2";
            shootKey = KeyCode.Joystick2Button4;
            shootKey2 = KeyCode.Joystick2Button5;
            startKey = KeyCode.Joystick2Button7;
            color = new Color(255, 0, 127);
        } else if (playerNum == 3) {
            axisH = "Horizontal3";
            axisV = "Vertical3";
            axisShootH = "HorizontalShoot3";
            axisShootV = "VerticalShoot3";
            shootKey = KeyCode.Joystick3Button4;
            shootKey2 = KeyCode.Joystick3Button5;
            startKey = KeyCode.Joystick3Button7;
            color = new Color(0, 255, 0);
        } else if (playerNum == 4) {
            axisH = "Horizontal4";
            axisV = "Vertical4";
            axisShootH = "HorizontalShoot4";
            axisShootV = "VerticalShoot4";
            shootKey = KeyCode.Joystick4Button4;
            shootKey2 = KeyCode.Joystick4Button5;
            startKey = KeyCode.Joystick4Button7;
            color = new Color(255, 255, 0);
        }

        laser = Resources.Load("Prefabs/Laser");

        this.Invoke("AllowShooting", shootingCooldown);

        if (!bIsInMainMenu) {
            GetComponent<SpriteRenderer>().color = color;
        }

        // This removes unjoined players, so GameController's count of Player-tagged objects
        // includes only joined players.
        if (!bIsInMainMenu && !MainMenuController.activePlayers[playerNum - 1]) {
            Destroy(this.gameObject);
        }
    }

    void Update() {
        // In the menu, movement waits until this player has joined, while aiming and shooting run
        // regardless.
        if (!bIsInMainMenu || MainMenuController.activePlayers[playerNum - 1]) {
            Move();
        }
        SetShotAngle();
        Shoot();
        if (!bIsInMainMenu) {
            CalculateAlpha();
        }
    }

    void Move() {
        transform.position += new Vector3(Input.GetAxis(axisH) * speed * Time.deltaTime
                                        , Input.GetAxis(axisV) * speed * Time.deltaTime
                                        , 0);
    }

    void SetShotAngle() {
        float xVal = Input.GetAxis(axisShootH);
        float yVal = Input.GetAxis(axisShootV);
        float angle = 0;
        if (xVal == 0) {
            if (yVal > 0) angle = 90;
            else if (yVal < 0) angle = -90;
        } else {
            // Atan gives the angle from the stick; for example, (1, 1) gives 45 degrees.
            angle = (Mathf.Atan(yVal / xVal) * 180 / Mathf.PI);
        }
        // Atan only spans -90 to 90, so sticks pointing left add 180. For example, (-1, 0) gives 0
        // + 180 = 180, and (-1, -1) gives 45 + 180 = 225.
        if(xVal < 0) {
            angle += 180;
        }

        Vector2 v = new Vector2(xVal, yVal);
        // Below 0.9 the stick counts as released, and the previous aim is kept.
        if (v.magnitude < 0.9f) {
            angle = currentAngle;
        }

        transform.eulerAngles = new Vector3(0, 0, angle);
        currentAngle = angle;
    }

    void Shoot() {
        if (Input.GetKeyDown(shootKey) || Input.GetKeyDown(shootKey2)) {
            if (bCanShoot) {
                // cos(a+180) is -cos a and sin(a-180) is -sin a, so the laser spawns 0.5 units
                // ahead along the aim. At 90 degrees, that is (0, 0.5) from the ship.
                clone = Instantiate(laser, transform.position - new Vector3(Mathf.Cos((currentAngle + 180) * (Mathf.PI / 180)) * laserDistanceMult, Mathf.Sin((currentAngle - 180) * (Mathf.PI / 180)) * laserDistanceMult, 0), Quaternion.identity) as GameObject;
                clone.transform.eulerAngles = new Vector3(0, 0, currentAngle);
                // The laser moves at 30 units per second along the aim, for example (0, 30) at 90
                // degrees.
                clone.GetComponent<Rigidbody2D>().velocity = new Vector3(laserSpeed * Mathf.Cos(currentAngle * (Mathf.PI / 180)), laserSpeed * Mathf.Sin(currentAngle * (Mathf.PI / 180)), 0);
                clone.GetComponent<LaserController>().playerNum = playerNum;
                clone.GetComponent<SpriteRenderer>().color = color;
                bCanShoot = false;
                this.Invoke("AllowShooting", shootingCooldown);
                // Firing briefly lights the ship to at least half alpha.
                SetAlpha(shootingFade);
                Instantiate(Resources.Load("Prefabs/ShotFX"), GameObject.FindGameObjectWithTag("MainCamera").transform.position, Quaternion.identity);
            }
        }
    }

    void CalculateAlpha() {
        float a = 0;
        GameObject[] lasers = GameObject.FindGameObjectsWithTag("Laser");

        foreach (GameObject go in lasers) {
            if (go.GetComponent<LaserController>().playerNum != playerNum) {
                float d = GetDistance(transform.position, go.transform.position);
                // Each enemy laser within 2 units adds 1 - d/2. For example, one laser at 0.5 adds
                // 0.75; two at 0.5 would sum to 1.5 and be capped at 1.
                a += (d < lightDistance) ? Mathf.Lerp(1, 0, d / lightDistance) : 0;
            }
        }

        if (a > 1) a = 1;

        SetAlpha(a);
    }

    void AllowShooting() {
        bCanShoot = true;
    }

    float GetDistance(Vector3 pos1, Vector3 pos2) {
        // This is the Euclidean distance over all three components.
        return Mathf.Sqrt((pos2[0] - pos1[0]) * (pos2[0] - pos1[0]) + (pos2[1] - pos1[1]) * (pos2[1] - pos1[1]) + (pos2[2] - pos1[2]) * (pos2[2] - pos1[2]));
    }

    void SetAlpha(float a) {
        Color color = GetComponent<SpriteRenderer>().color;
		// A higher target takes effect at once; otherwise alpha drops by fadeMultiplier per
		// second. So the ship fades over about one second after lighting up fully.
		if (a > color.a) {
			color.a = a;
			GetComponent<SpriteRenderer>().color = color;
		}
		else {
			color.a = color.a - fadeMultiplier * Time.deltaTime;
			GetComponent<SpriteRenderer>().color = color;
		}
    }

    public void Die() {
        Destroy(gameObject);
    }

    public int GetPlayerNum() {
        return playerNum;
    }

    public Color GetPlayerColor() {
        return color;
    }

    public void ApplyPlayerColor() {
        GetComponent<SpriteRenderer>().color = color;
    }	
}
