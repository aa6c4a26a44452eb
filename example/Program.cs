// The start: loads the scene with the plane whose index is the argument, then plays the commands
// read from standard input, one a line, and prints the game's state after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
GameScene.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
Console.WriteLine(GameScene.State());
string _line;
while ((_line = Console.ReadLine()) != null)
{
    Console.WriteLine(GameScene.Do(_line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) ? GameScene.State()
        : "usage: start | fly SECONDS [left|right] | touch left|right|off | gun on|off | missile | mine | pick TAG | hit DAMAGE | ad ready|none | continue | cancel");
}

/// <summary>
/// The game's scene as the editor's scene holds it, and what the player's keys, mouse and buttons,
/// the physics and the enemies do to it.
/// </summary>
public static class GameScene
{
    public const float frame = 0.02f;
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public static PlaneController plane;
    public static rotationScript continuePanel;
    private static readonly string[] parts = { "Gun1", "Gun2", "Shield", "ExtraPlanes", "PlaneExplosion", "EnemyExplosion", "GameOverPanel" };

    public static GameObject Make(string _name, bool _active)
    {
        GameObject _object = new GameObject(_name);
        _object.SetActive(_active);
        return objects[_name] = _object;
    }

    /// <summary>
    /// Sets a script's [SerializeField] field, as Unity's scene loading does.
    /// </summary>
    private static void Set(object _script, string _field, object _value)
    {
        _script.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_script, _value);
    }

    private static Text Label()
    {
        Text _label = new GameObject().AddComponent<Text>();
        _label.text = "0";
        return _label;
    }

    public static void Load(int _selectedSkin)
    {
        Scene.Load();
        objects.Clear();
        GameObject _managers = new GameObject("Managers");
        _managers.AddComponent<GameManager>().selectedSkin = _selectedSkin;
        _managers.AddComponent<ShareScreenShot>();
        GuiManager _gui = _managers.AddComponent<GuiManager>();
        _gui.currentMissiles = Label();
        _gui.currentMines = Label();
        _gui.starCountText = Label();
        _gui.timeText = Label();
        _gui.totalStarCount = Label();
        Set(_gui, "healthBar", Make("HealthBar", true).AddComponent<Image>());
        Set(_gui, "gameOverPannel", Make("GameOverPanel", false));
        _gui.continuePannel = Make("ContinuePanel", false);
        continuePanel = _gui.continuePannel.AddComponent<rotationScript>();
        continuePanel.LoadingText = _gui.continuePannel.AddComponent<Text>();
        Set(_managers.AddComponent<ObjectPooling>(), "clouds", new[] { Make("Cloud1", false), Make("Cloud2", false), Make("Cloud3", false) });
        Set(_managers.AddComponent<Spawner>(), "explosions", new[] { Make("PlaneExplosion", false), Make("EnemyExplosion", false) });

        GameObject _plane = Make("Plane", true);
        _plane.AddComponent<Rigidbody2D>();
        _plane.AddComponent<AudioSource>();
        plane = _plane.AddComponent<PlaneController>();
        plane.keyboardInput = true;
        Set(plane, "planeSprite", _plane.AddComponent<SpriteRenderer>());
        Set(plane, "childPlaneLeft", Make("LeftPlane", true).AddComponent<SpriteRenderer>());
        Set(plane, "childPlaneRight", Make("RightPlane", true).AddComponent<SpriteRenderer>());
        Set(plane, "gun1", Make("Gun1", true));
        Set(plane, "gun2", Make("Gun2", false));
        Set(plane, "shieldChildObj", Make("Shield", false));
        Set(plane, "extraPlanes", Make("ExtraPlanes", false));
        Scene.Step(0f);
    }

    public static void Run(float _seconds)
    {
        for (int i = 0; i < Math.Round(_seconds / frame); i++)
        {
            Scene.Step(frame);
        }
    }

    private static void Click(int _button, bool _pressed)
    {
        Input.SetMouseButton(_button, _pressed);
        Scene.Step(frame);
    }

    /// <summary>
    /// Does one command of the start; false when it is unknown.
    /// </summary>
    public static bool Do(params string[] _words)
    {
        string _arg = _words.Length > 1 ? _words[1] : "";
        switch (_words.FirstOrDefault())
        {
            case "start":
                GuiManager.instance.GameStarted = true;
                break;
            case "fly":
                Input.SetAxis("Horizontal", _words.Length < 3 ? 0f : _words[2] == "right" ? 1f : -1f);
                Run(float.Parse(_arg, CultureInfo.InvariantCulture));
                Input.SetAxis("Horizontal", 0f);
                break;
            case "touch" when _arg == "off":
                plane.RemoveInput();
                break;
            case "touch":
                plane.MoveInput(_arg == "left");
                break;
            case "gun":
                Click(0, _arg == "on");
                break;
            case "missile":
                Click(1, true);
                Click(1, false);
                break;
            case "mine":
                plane.MineShoot();
                break;
            case "pick":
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
                continuePanel.ShowAdd();
                break;
            case "cancel":
                continuePanel.Cancel();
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
        GameObject _panel = objects["ContinuePanel"];
        return $"plane ({_plane.position.x:F2}, {_plane.position.y:F2}) heading {_plane.eulerAngles.z:F1} shown {plane.gameObject.activeSelf}"
            + $" | health {objects["HealthBar"].GetComponent<Image>().fillAmount:F2} missiles {_gui.currentMissiles.text} mines {_gui.currentMines.text}"
            + $" score {_gui.timeText.text} stars {_gui.starCountText.text} kept {_gui.totalStarCount.text} saved {GameManager.instance.stars}"
            + $" | gun {plane.GunShootBool} missile {plane.MissileShootBool} mine {plane.MineShootBool}"
            + $" | continue {(_panel && _panel.activeSelf ? "open " + continuePanel.LoadingText.text : "closed")} over {GameManager.instance.isGameOver}"
            + $" | shown {string.Join(",", parts.Where(p => objects[p].activeSelf))} | clouds "
            + string.Join(" ", objects.Keys.Where(k => k.StartsWith("Cloud")).Select(k => $"({objects[k].transform.position.x:F1}, {objects[k].transform.position.y:F1})"));
    }
}
