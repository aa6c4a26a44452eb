using UnityEngine;
using UnityEngine.UI;

public class GuiManager : MonoBehaviour
{
    public static GuiManager instance;
    public static int totTime;
    public static int totStar;
    public Text currentMissiles;
    public Text currentMines;
    public Text starCountText;
    public Text timeText;
    public Text totalStarCount;
    public GameObject continuePannel;
    public PlaneController player;
    [SerializeField]
    private Image healthBar = default;
    [SerializeField]
    private GameObject gameOverPannel = default;

    public bool GameStarted { get; set; }

    private void Awake()
    {
        instance = this;
    }

    public void UpdateHealthBar(int _current, int _max)
    {
        healthBar.fillAmount = (float)_current / _max;
    }

    public void GameOver()
    {
        gameOverPannel.SetActive(true);
    }

    /// <summary>
    /// Called after an ad: the fallen plane flies on with full health and its game over is cancelled.
    /// </summary>
    public void Restart()
    {
        player.gameObject.SetActive(true);
        player.CancelInvoke();
        // A fallen plane's health is zero or below, so this refills it to its maximum.
        player.IncreaseHealth(int.MaxValue);
    }
}
