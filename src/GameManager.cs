using UnityEngine;

/// <summary>
/// The run's state: the chosen plane, the score and stars, and the saved total of stars.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int selectedSkin;
    public bool isGameOver;
    public int currentScore;
    public int currentStars;
    public int stars;

    private void Awake()
    {
        instance = this;
        stars = PlayerPrefs.GetInt("stars");
    }

    public void Save()
    {
        PlayerPrefs.SetInt("stars", stars);
        PlayerPrefs.Save();
    }
}
