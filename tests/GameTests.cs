using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private PlaneController plane => GameScene.plane;

    public GameTests()
    {
        GameScene.Load(0);
    }

    private static void Play(params string[] _lines)
    {
        foreach (string _line in _lines)
        {
            Assert.True(GameScene.Do(_line.Split(' ')));
        }
    }

    private static void Sees(params string[] _parts)
    {
        foreach (string _part in _parts)
        {
            // Padding both sides with spaces makes a part match only whole words, so missiles 4
            // cannot match inside missiles 40.
            Assert.Contains(" " + _part + " ", " " + GameScene.State() + " ");
        }
    }

    [Fact]
    public void PlaneTakesTheChosenPlanesValues()
    {
        GameScene.Load(1);
        Assert.Equal(("plane2", "plane2", "planeSound"), (plane.GetComponent<SpriteRenderer>().sprite.name,
            GameScene.objects["ExtraPlanes"].GetComponent<SpriteRenderer>().sprite.name, plane.GetComponent<AudioSource>().clip.name));
        Play("hit 75", "start", "fly 1 right", "fly 0.02");
        Sees("health 0.50 missiles 3 mines 5", "heading 240", "Cloud1", "Cloud2", "Cloud3");
    }

    [Fact]
    public void NothingMovesUntilPlay()
    {
        // Before start the plane stays at the origin; after it, one second of 50 frames moves it 2
        // units, a speed of 2 per second.
        Play("fly 1");
        Sees("plane 0.00 0.00");
        Play("start", "fly 1");
        Sees("plane 0.00 2.00");
    }

    [Fact]
    public void PlaneFliesForwardAndTurns()
    {
        Play("start", "fly 1 right", "fly 0.02");
        Sees("heading 270");
        Play("touch left", "fly 2", "touch off");
        Vector3 _from = plane.transform.position;
        Play("fly 1");
        Sees("heading 90");
        Assert.Equal(_from.x - 2f, plane.transform.position.x, 2);
    }

    [Fact]
    public void AxisWithinTheDeadZoneDoesNotTurn()
    {
        Play("start");
        Input.horizontal = -0.11f;
        GameScene.Run(1f);
        Input.horizontal = 0.1f;
        GameScene.Run(1f);
        Sees("heading 90");
    }

    [Fact]
    public void CloudsArePlacedAroundThePlane()
    {
        Transform _cloud = GameScene.objects["Cloud1"].transform;
        float _firstY = _cloud.position.y;
        Play("start");
        while (_cloud.position.y == _firstY)
        {
            GameScene.Run(0.02f);
        }
        // At 2 units per second, the plane being near y 3 means Cloud1 first moves about 1.5 s in.
        Assert.Equal(3f, plane.transform.position.y, 1);
        Assert.InRange(Mathf.Abs(_cloud.position.x), 3f, 8f);
        Assert.InRange(Mathf.Abs(_cloud.position.y - plane.transform.position.y), 5f, 10f);
    }

    [Fact]
    public void LeftButtonHoldsTheGuns()
    {
        Play("start", "gun on");
        Sees("gun True");
        Play("gun off");
        Sees("gun False");
    }

    [Fact]
    public void RightClickFiresOneMissileWhileAnyAreLeft()
    {
        Play("start", "missile");
        Sees("missiles 4", "missile True");
        // The five commands after the first make six requests in all, yet the count stops at 0.
        Play("missile", "missile", "missile", "missile", "missile");
        Sees("missiles 0");
    }

    [Fact]
    public void MineButtonLaysAMineWhileAnyAreLeft()
    {
        // Mines need no start; the count goes down one per command from 3 and stops at 0 after
        // four requests.
        Play("mine");
        Sees("mines 2", "mine True");
        Play("mine", "mine", "mine");
        Sees("mines 0");
    }

    [Fact]
    public void StarAddsToScoreAndSavedTotal()
    {
        string _saved = "saved " + (GameManager.instance.stars + 1);
        Play("pick Score");
        Sees("score 2 stars 1", _saved);
        Assert.EndsWith(" Gun1", GameScene.State());
        Assert.Equal(-1, Spawner.instance.currentPoints);
        // Reloading builds a new GameManager, whose Awake reads the total back from PlayerPrefs.
        GameScene.Load(0);
        Sees(_saved);
    }

    [Fact]
    public void PowerUpsTakeEffectAndHideThemselves()
    {
        Play("pick DoubleBullet", "pick ShieldPickUp", "pick ExtraPlane", "hit 50", "pick LifePickUp", "mine", "pick MinePickUp");
        Play("start", "missile", "pick MissilePickUp", "pick MissilePickUp");
        Sees("health 1.00 missiles 5 mines 3");
        Assert.EndsWith(" ExtraPlanes Gun2 Shield", GameScene.State());
    }

    [Fact]
    public void PlaneFallsAtZeroHealth()
    {
        // The old screenshot is deleted first, so its presence afterwards shows the fall took a
        // new one.
        File.Delete("screenshot.png");
        Play("start", "fly 1", "pick Score", "hit 40");
        // With 40 damage leaving 0.60 of the bar, a further 80 takes the unclamped fill to -0.20.
        Sees("health 0.60");
        Play("hit 80");
        Sees("shown False", "health -0.20", "continue open");
        Assert.True(File.Exists("screenshot.png"));
        Assert.Equal(2f, GameScene.objects["PlaneExplosion"].transform.position.y, 3);
        Assert.Equal((2, 1), (GuiManager.totTime, GuiManager.totStar));
        // After 245 frames the game is still running, and 5 more end it, so the game over comes
        // five seconds after the fall.
        GameScene.Run(4.9f);
        Sees("over False");
        GameScene.Run(0.1f);
        Sees("over True");
    }

    [Fact]
    public void ContinuePanelCountsDownAndEndsTheGame()
    {
        Play("hit 100");
        // With the plane's own timers cancelled, only the panel's countdown can end the game.
        plane.CancelInvoke();
        rotationScript _panel = GuiManager.instance.continuePannel.GetComponent<rotationScript>();
        GameScene.Run(1f);
        Sees("continue open 4");
        // One second turns the panel 100 degrees about z, or about y once IsRotationY is set.
        Assert.Equal(100f, _panel.transform.eulerAngles.z);
        _panel.IsRotationY = true;
        GameScene.Run(1f);
        Assert.Equal(100f, _panel.transform.eulerAngles.y);
        GameScene.Run(3f);
        Sees("continue open 0");
        GameScene.Run(0.1f);
        Sees("over True", "EnemyExplosion");
        GameScene.objects["EnemyExplosion"].SetActive(false);
        GameScene.Run(1f);
        Assert.DoesNotContain("Enemy", GameScene.State());
    }

    [Fact]
    public void AdBringsThePlaneBack()
    {
        // Advertisement.shown is static and survives Scene.Load, so the check counts from its
        // value before play.
        int _shown = Advertisement.shown;
        // fly 6 outlasts the fall's five-second timer, so over False shows that the ad's restart
        // cancelled the game over.
        Play("start", "pick Score", "hit 100", "ad ready", "continue", "fly 6");
        Assert.Equal(_shown + 1, Advertisement.shown);
        Sees("shown True", "health 1.00", "score 2 stars 1 kept 1", "continue closed over False");
        Play("hit 100", "fly 5");
        Sees("over True");
    }

    [Fact]
    public void ContinueWithNoAdReadyEndsTheGame()
    {
        Play("hit 100", "continue");
        Sees("over True");
    }

    [Fact]
    public void CancelEndsTheGameAndClearsTheKeptScore()
    {
        Play("pick Score", "hit 100", "cancel");
        Sees("over True");
        Assert.Equal((0, 0), (GuiManager.totTime, GuiManager.totStar));
    }

    [Fact]
    public void GameOverStopsPlayAndShowsThePanel()
    {
        Play("start", "fly 1");
        plane.gameover();
        Sees("over True", "shown GameOverPanel");
        plane.gameObject.SetActive(true);
        // Even with the plane shown again, a further second of flight leaves it at y 2, so play
        // stays stopped.
        Play("fly 1");
        Sees("plane 0.00 2.00");
    }
}
