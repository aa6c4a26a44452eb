// The start: loads the scene with the plane of the index given, then plays the commands read from
// standard input, one a line, printing the game's state after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// An optional first argument picks the plane by index and must be an integer; without one, index 0
// is loaded.
GameScene.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
// The first pass runs on an empty line, which has no words, so the initial state prints before any
// input is read; the null that ReadLine returns at end of input stops the loop.
for (string _line = ""; _line != null; _line = Console.ReadLine())
{
    // Empty entries are dropped, so extra spaces between words are harmless.
    Console.WriteLine(GameScene.Do(_line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) ? GameScene.State() : "usage: see README.md");
}

/// <summary>
/// The game's scene, built as the editor's scene holds it, and the start's commands.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Holds only objects made through Make, keyed by name; making a name again replaces its entry.
    /// </summary>
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public static PlaneController plane;
    public static Image healthBar;

    private static GameObject Make(string _name, bool _active = false)
    {
        GameObject _object = objects[_name] = new GameObject(_name);
        _object.SetActive(_active);
        return _object;
    }

    // Sets [SerializeField] fields, name then value, as Unity's scene loading does.
    private static void Set(object _script, params object[] _fields)
    {
        // Arguments come as pairs of name then value. A name that matches no non-public instance
        // field of the script's own type makes GetField return null, and SetValue then throws.
        for (int i = 0; i < _fields.Length; i += 2)
        {
            _script.GetType().GetField((string)_fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_script, _fields[i + 1]);
        }
    }

    public static void Load(int _selectedSkin)
    {
        Scene.Load();
        objects.Clear();
        GameObject _managers = new GameObject("Managers");
        // AddComponent on this active object runs Awake at once, so each manager's static instance
        // exists straight away; selectedSkin is set after Awake but before Start.
        _managers.AddComponent<GameManager>().selectedSkin = _selectedSkin;
        _managers.AddComponent<ShareScreenShot>();
        GuiManager _gui = _managers.AddComponent<GuiManager>();
        foreach (FieldInfo _field in typeof(GuiManager).GetFields().Where(f => f.FieldType == typeof(Text)))
        {
            _field.SetValue(_gui, new GameObject().AddComponent<Text>());
        }
        // These fields are set after the script's Awake has already run, so they are in place from
        // Start on.
        Set(_gui, "healthBar", healthBar = new GameObject().AddComponent<Image>(), "gameOverPannel", Make("GameOverPanel"));
        // The panel is hidden before rotationScript is added, so that script's Awake does not run
        // now, and FindObjectOfType misses it until the game shows the panel.
        GameObject _panel = _gui.continuePannel = new GameObject();
        _panel.SetActive(false);
        _panel.AddComponent<rotationScript>().LoadingText = _panel.AddComponent<Text>();
        Set(_managers.AddComponent<ObjectPooling>(), "clouds", new[] { Make("Cloud1"), Make("Cloud2"), Make("Cloud3") });
        // Order matters here: Explode indexes this array by ObjectDestroyed, with plane at 0 and
        // enemy at 1.
        Set(_managers.AddComponent<Spawner>(), "explosions", new[] { Make("PlaneExplosion"), Make("EnemyExplosion") });
        GameObject _plane = new GameObject("Plane");
        _plane.AddComponent<Rigidbody2D>();
        _plane.AddComponent<AudioSource>();
        plane = _plane.AddComponent<PlaneController>();
        plane.keyboardInput = true;
        GameObject _extraPlanes = Make("ExtraPlanes");
        Set(plane, "planeSprite", _plane.AddComponent<SpriteRenderer>(), "childPlaneLeft", _extraPlanes.AddComponent<SpriteRenderer>(),
            "childPlaneRight", _extraPlanes.AddComponent<SpriteRenderer>(), "extraPlanes", _extraPlanes,
            "gun1", Make("Gun1", true), "gun2", Make("Gun2"), "shieldChildObj", Make("Shield"));
        // A zero-length frame calls every active script's Start before the first command, and
        // nothing moves.
        Scene.Step(0f);
    }

    public static void Run(float _seconds)
    {
        // Time advances in fixed 0.02 s frames, rounded to the nearest count: 1 s gives 50 frames,
        // and 0.01 s gives none, since Math.Round sends 0.5 to the even 0.
        for (int i = 0; i < Math.Round(_seconds / 0.02f); i++)
        {
            Scene.Step(0.02f);
        }
    }

    /// <summary>
    /// Does what the player, the physics or an enemy would; false for an unknown command.
    /// </summary>
    public static bool Do(params string[] _words)
    {
        string _arg = _words.ElementAtOrDefault(1);
        // FindObjectOfType skips hidden objects, so this is null while the continue panel is
        // closed, and continue or cancel then do nothing.
        rotationScript _panel = UnityEngine.Object.FindObjectOfType<rotationScript>();
        switch (_words.FirstOrDefault())
        {
            case null:
                break;
            case "start":
                GuiManager.instance.GameStarted = true;
                break;
            case "fly":
                // A third word of right steers at 1, any other third word at -1, and none at 0;
                // the axis is reset afterwards so later commands don't keep turning.
                Input.horizontal = _words.Length < 3 ? 0f : _words[2] == "right" ? 1f : -1f;
                Run(float.Parse(_arg, CultureInfo.InvariantCulture));
                Input.horizontal = 0f;
                break;
            // This case is tried before plain touch, so off releases the input; any other argument
            // presses, with left passing true and anything else false.
            case "touch" when _arg == "off":
                plane.RemoveInput();
                break;
            case "touch":
                plane.MoveInput(_arg == "left");
                break;
            case "gun":
                Input.mouseButtons[0] = _arg == "on";
                Run(0.02f);
                break;
            case "missile":
                // The button is pressed for one frame and released for one, so each command gives
                // exactly one down edge and one up edge.
                Input.mouseButtons[1] = true;
                Run(0.02f);
                Input.mouseButtons[1] = false;
                Run(0.02f);
                break;
            case "mine":
                plane.MineShoot();
                break;
            case "pick":
                // An active object, named and tagged after the argument, is passed to every plane
                // component's OnTriggerEnter2D, as a trigger contact would be.
                GameObject _pickUp = Make(_arg, true);
                _pickUp.tag = _arg;
                plane.gameObject.SendMessage("OnTriggerEnter2D", _pickUp.AddComponent<Collider2D>());
                break;
            case "hit":
                plane.ReduceHealth(int.Parse(_arg));
                break;
            case "ad":
                Advertisement.adLoaded = _arg == "ready";
                break;
            case "continue":
                _panel?.ShowAdd();
                break;
            case "cancel":
                _panel?.Cancel();
                break;
            default:
                return false;
        }
        return true;
    }

    public static string State()
    {
        Transform _plane = plane.transform;
        GuiManager _gui = GuiManager.instance;
        rotationScript _panel = UnityEngine.Object.FindObjectOfType<rotationScript>();
        // The bar's fill is printed without clamping, so it can go negative; continue reads closed
        // unless an active rotationScript exists.
        return $"plane {_plane.position.x:F2} {_plane.position.y:F2} heading {_plane.eulerAngles.z:F0} shown {plane.gameObject.activeSelf}"
            + $" | health {healthBar.fillAmount:F2} missiles {_gui.currentMissiles.text} mines {_gui.currentMines.text}"
            + $" score {_gui.timeText.text} stars {_gui.starCountText.text} kept {_gui.totalStarCount.text} saved {GameManager.instance.stars}"
            + $" | gun {plane.GunShootBool} missile {plane.MissileShootBool} mine {plane.MineShootBool}"
            + $" | continue {(_panel == null ? "closed" : "open " + _panel.LoadingText.text)} over {GameManager.instance.isGameOver}"
            + " | shown" + string.Concat(objects.Values.Where(o => o.activeSelf).Select(o => o.name.StartsWith("Cloud")
                ? $" {o.name} {o.transform.position.x:F1},{o.transform.position.y:F1}" : " " + o.name));
    }
}
