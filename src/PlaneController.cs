/*
 * Flies the player's plane. Each physics step moves it forward along its nose at a fixed speed,
 * and turns it at a per-second rate while a turn is held, from either keyboard and mouse in Update
 * or the MoveInput/RemoveInput pair. Start copies health, missile and mine limits from the
 * selected plane entry in the loaded ManageVariables asset and shows the counts in the GUI.
 * Pickups, damage and firing then change these counters and refresh the same GUI fields. Clouds
 * are drawn from a pool around the plane each time it has travelled far enough. The firing flags
 * are exposed as properties; the missile and mine ones are writable because this class sets them
 * but never clears them.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance that reaches Awake; later instances leave it unchanged.
    /// </summary>
    public static PlaneController instance;
    [SerializeField]
    private GameObject shieldChildObj = default;
    [SerializeField]
    private GameObject extraPlanes = default;
    [SerializeField]
    private GameObject gun1 = default;
    [SerializeField]
    private GameObject gun2 = default;
    [SerializeField]
    private float moveSpeed = 2f;
    [SerializeField]
    private SpriteRenderer planeSprite = default;
    [SerializeField]
    private SpriteRenderer childPlaneLeft = default;
    [SerializeField]
    private SpriteRenderer childPlaneRight = default;
    private Rigidbody2D myBody;
    private int maxHealth;
    private int maxMissiles;
    private int maxMines;
    /// <summary>
    /// Turn rate in degrees per second, copied from the selected plane entry; it stays 0 until
    /// Start has run.
    /// </summary>
    private int angleIncrease = 0;
    private AudioSource audioS = default;
    /// <summary>
    /// Heading in degrees, built up by turning. It is applied as a negative Z rotation, so a rising
    /// angle turns the plane clockwise.
    /// </summary>
    float angle = 0f;
    /// <summary>
    /// Position at which a cloud was last spawned for horizontal travel; lastY does the same for
    /// vertical travel.
    /// </summary>
    private float lastX;
    private float lastY;
    private int currentHealth;
    private int currentMissiles;
    private int currentMines;
    private bool turnLeft;
    private bool takeTurn;
    private bool gunShoot;
    private bool missileShoot = false;
    private bool mineShoot = false;


    [HideInInspector]
    public ManageVariables vars;
    public bool GunShootBool { get { return gunShoot; } }
    public bool MissileShootBool { get { return missileShoot; } set { missileShoot = value; } }
    public bool MineShootBool { get { return mineShoot; } set { mineShoot = value; } }


    public bool keyboardInput;



    private void OnEnable()
    {
        // Loaded on every enable, so vars is ready before Start reads plane settings and the
        // engine sound from it.
        vars = Resources.Load("ManageVariablesContainer") as ManageVariables;
    }
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Must run first, because the max values it sets are copied into the current counters just
        // below.
        SelectedPlaneSettings();
        myBody = GetComponent<Rigidbody2D>();
        audioS = GetComponent<AudioSource>();
        currentHealth = maxHealth;
        currentMines = maxMines;
        currentMissiles = maxMissiles;
        GuiManager.instance.currentMissiles.text = "" + currentMissiles;
        GuiManager.instance.currentMines.text = "" + currentMines;
        GuiManager.instance.UpdateHealthBar(currentHealth, maxHealth);
        audioS.clip = vars.planeSound;
        // Distance is measured from the world origin at first, not from the plane's starting
        // position.
        lastX= lastY = 0f;
        // spawn clouds
        for (int i = 0; i < 3; i++)
        {
            // Seeds the sky with three clouds before any travel triggers more.
            SpawnCloud();
        }
        GuiManager.instance.player = GetComponent<PlaneController>();
    }
    private void Update()
    {
        // While the game is over or not yet started, there is no input, engine sound or cloud
        // spawning.
        if (GameManager.instance.isGameOver || !GuiManager.instance.GameStarted)
        {
            return;
        }
        if (keyboardInput)
        {
            KeyboardControls();
        }
        if (!audioS.isPlaying)
        {
            audioS.Play();
        }

        // X travel is checked first, and the else-if allows at most one cloud per frame. lastY is
        // only reset when the Y branch fires, so on a diagonal path the Y gap keeps growing while
        // the X branch keeps winning.
        if (Mathf.Abs(lastX-transform.position.x)>=2f)
        {
            SpawnCloud();
            lastX = transform.position.x;
        }
        else if (Mathf.Abs(lastY - transform.position.y) >= 3f)
        {
            SpawnCloud();
            lastY = transform.position.y;
        }
    }

    void FixedUpdate()
    {
        if (GameManager.instance.isGameOver || !GuiManager.instance.GameStarted)
        {
            return;
        }
        // Time.deltaTime read inside FixedUpdate gives the fixed timestep, so movement speed does
        // not depend on frame rate.
        Movement();
    }

    private void Movement()
    {
        if (takeTurn)
        {
            if (turnLeft)
            {
                // *AngleIncrease= per second*
                angle -= angleIncrease * Time.deltaTime;
            }
            else
            {
                // *AngleIncrease= per second*
                angle += angleIncrease * Time.deltaTime;
            }
        }

        // Moves along local up, toward the nose; with moveSpeed 2 that is 2 units per second. The
        // turn is applied after this, so each step moves along the previous heading.
        transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
        // Example: angle 90 gives a Z rotation of -90, so the nose that pointed up now points
        // along +X.
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -angle));
    }
    private void KeyboardControls()
    {
        // A 0.1 dead zone ignores small analog values. Right input raises the angle and turns
        // clockwise. This turning runs separately from takeTurn, so both can act in the same
        // frame.
        float _rotationInput = Input.GetAxis("Horizontal");
        if (_rotationInput > 0.1f)
        {
            angle += angleIncrease * Time.deltaTime;
        }
        else if (_rotationInput < -0.1f)
        {
            angle -= angleIncrease * Time.deltaTime;
        }

        // Keyboard Controls
        if (Input.GetMouseButtonDown(0))
        {
            // Holding the left button keeps the gun flag on until release; a right click fires a
            // single missile.
            GunShoot(true);
        }
        if (Input.GetMouseButtonUp(0))
        {
            GunShoot(false);
        }
        if (Input.GetMouseButtonDown(1))
        {
            MissileShoot();
        }
    }

    /// <summary>
    /// true turns left. The turn continues every physics step until RemoveInput is called.
    /// </summary>
    public void MoveInput(bool input)
    {
        takeTurn = true;
        turnLeft = input;
    }
    public void RemoveInput()
    {
        takeTurn = false;
    }
    public void GunShoot(bool _shoot)
    {
        gunShoot = _shoot;
    }

    public void MissileShoot()
    {
        // With no missiles left the call does nothing, and the flag is not set.
        if (currentMissiles > 0)
        {
            missileShoot = true;
            currentMissiles--;
            GuiManager.instance.currentMissiles.text = "" + currentMissiles;
        }
    }

    public void MineShoot()
    {
        if (currentMines > 0)
        {
            mineShoot = true;
            currentMines--;
            GuiManager.instance.currentMines.text = "" + currentMines;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Pick up Collectables (score, useful things) from air
        if (other.CompareTag("Score"))
        {
            // A star adds 2 to the score and 1 to both the run and saved star totals. It saves,
            // updates the GUI, and lowers the Spawner's currentPoints count.
            GameManager.instance.currentScore += 2;
            GameManager.instance.currentStars++;
            GameManager.instance.stars++;
            GameManager.instance.Save();
            GuiManager.instance.starCountText.text = "" + GameManager.instance.currentStars;
            GuiManager.instance.timeText.text = "" + GameManager.instance.currentScore;
            other.gameObject.SetActive(false);

            Spawner.instance.currentPoints--;
        }
        else if (other.CompareTag("DoubleBullet"))
        {
            // Swaps the first gun object for the second.
            gun1.SetActive(false);
            gun2.SetActive(true);
            other.gameObject.SetActive(false);
        }
        else if (other.CompareTag("ShieldPickUp"))
        {
            // Activate shield child object
            shieldChildObj.SetActive(true);
            other.gameObject.SetActive(false);
        }
        else if (other.CompareTag("ExtraPlane"))
        {
            // Activate childs
            extraPlanes.SetActive(true);
            other.gameObject.SetActive(false);
        }
        else if (other.CompareTag("LifePickUp"))
        {
            // Refreshes health to max value
            IncreaseHealth(maxHealth);
            // Passing maxHealth always refills health fully, because IncreaseHealth clamps to the
            // maximum.
            other.gameObject.SetActive(false);
        }
        else if (other.CompareTag("MissilePickUp"))
        {
            currentMissiles++;
            // Clamped to the limit; for example, with a maximum of 3, a pickup at 3 goes to 4 and
            // then back to 3.
            if (currentMissiles > maxMissiles)
            {
                currentMissiles = maxMissiles;
            }

            GuiManager.instance.currentMissiles.text = "" + currentMissiles;
            other.gameObject.SetActive(false);
        }
        else if (other.CompareTag("MinePickUp"))
        {
            currentMines++;
            if (currentMines > maxMines)
            {
                currentMines = maxMines;
            }

            GuiManager.instance.currentMines.text = "" + currentMines;
            other.gameObject.SetActive(false);
        }
    }


    public void ReduceHealth(int _health)
    {
        // There is no lower clamp, so health can go below zero; any value of 0 or less counts as
        // death.
        currentHealth -= _health;
        GuiManager.instance.UpdateHealthBar(currentHealth, maxHealth);
        if (currentHealth <= 0)
        {
            // On death it takes a screenshot, spawns an explosion and hides the plane. It shows
            // the continue panel, keeps the score and stars for a later restore, and ends the game
            // 5 seconds later.
            ShareScreenShot.instance.TakeScreenshot();
            Spawner.instance.Explode(ObjectDestroyed.plane, transform.position);
            gameObject.SetActive(false);
            GuiManager.instance.continuePannel.SetActive(true);
            GuiManager.totTime = GameManager.instance.currentScore;
            GuiManager.totStar = GameManager.instance.currentStars;
           

            Invoke("gameover", 5f);
        }
    }

    public void gameover()
    {
        // The panel is destroyed after a further 5-second delay, not at once.
        Destroy(GuiManager.instance.continuePannel, 5f);
        GuiManager.instance.GameOver();
        gameObject.SetActive(false);
        GameManager.instance.isGameOver = true;
    }
    public void IncreaseHealth(int _health)
    {
        currentHealth += _health;
        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
        GuiManager.instance.UpdateHealthBar(currentHealth, maxHealth);
    }

    private void SpawnCloud()
    {
        // The cloud is taken from the pool and placed before it is activated, so it does not
        // appear at its old position.
        GameObject _cloud = ObjectPooling.instance.GetClouds();
        Vector3 _pos = new Vector3(randXPos(), randYPos(), 0f);
        _cloud.transform.position = _pos;
        _cloud.SetActive(true);
    }

    private float randXPos()
    {
        // Draws again until the value is at least 3 units away. For a plane at x=0 the result lies
        // in [-8,-3] or [3,8], which keeps clouds off the plane itself.
        float x = Random.Range(transform.position.x - 8f, transform.position.x + 8f);
        while (Mathf.Abs(transform.position.x - x) < 3f)
        {
            x = Random.Range(transform.position.x - 8f, transform.position.x + 8f);
        }
        return x;
    }

    private float randYPos()
    {
        // Same rejection sampling for Y: within 10 units but at least 5 away.
        float y = Random.Range(transform.position.y - 10f, transform.position.y + 10f);
        while (Mathf.Abs(transform.position.y - y) < 5f)
        {
            y = Random.Range(transform.position.y - 10f, transform.position.y + 10f);
        }
        return y;
    }

    void SelectedPlaneSettings()
    {
        // selectedSkin must be a valid index into vars.planes. The main plane and both extra
        // planes share one sprite.
        planeSprite.sprite = vars.planes[GameManager.instance.selectedSkin].planeSprite;
        childPlaneLeft.sprite = vars.planes[GameManager.instance.selectedSkin].planeSprite;
        childPlaneRight.sprite = vars.planes[GameManager.instance.selectedSkin].planeSprite;

        maxHealth = vars.planes[GameManager.instance.selectedSkin].health;
        maxMines = vars.planes[GameManager.instance.selectedSkin].mines;
        maxMissiles = vars.planes[GameManager.instance.selectedSkin].missiles;
        angleIncrease = vars.planes[GameManager.instance.selectedSkin].rotationAngle;
    }
}
