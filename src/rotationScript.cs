/*
 * Spins its object every frame around Y or Z and shows a countdown from 5, then ends the game
 * after 5 seconds through destroy. ShowAdd shows an ad and restarts when one is ready, and
 * otherwise falls back to Cancel.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class rotationScript : MonoBehaviour
{

    public bool IsRotationY = false;
    public float Speed = 2.0f;
    private float totalTime = 5.0f;
    public Text LoadingText;

    void Start()
    {
        Invoke("destroy",5f);
    }
    // Update is called once per frame
    void Update()
    {
        if (IsRotationY)
        {
            // Speed is added per frame, not per second, so the spin rate depends on frame rate.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + Speed, 0);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + Speed);
        }
        totalTime -= Time.deltaTime;
        // F0 shows whole numbers only, so 4.6 seconds left shows as 5.
        LoadingText.text = totalTime.ToString("F0");
       
    }
    public void destroy()
    {
        
        // Schedules the panel's removal 5 seconds later, then ends the game at once.
        Destroy(GuiManager.instance.continuePannel, 5f);
        gameOver();
    }
    public void ShowAdd()
    {
        Destroy(GuiManager.instance.continuePannel);
        if (Advertisement.isReady(null))
        {
            AdManager.showUnityAd();
            GuiManager.instance.Restart();
            // Restores the score and stars saved at death into the GUI after the restart.
            FindObjectOfType<GuiManager>().timeText.text = GuiManager.totTime.ToString();
            FindObjectOfType<GuiManager>().totalStarCount.text = GuiManager.totStar.ToString();

        }
        else
            Cancel();
    }
    public void Cancel()
    {
        gameOver();
        Destroy(GuiManager.instance.continuePannel);
    }
    public void gameOver()
    {
        Debug.Log("GameOver");
        gameObject.SetActive(false);
        GameManager.instance.isGameOver = true;
        GuiManager.instance.GameOver();
        Spawner.instance.Explode(ObjectDestroyed.enemy, transform.position);
        gameObject.SetActive(false);
        // Clears the totals kept at death, so a later restore would show zero.
        GuiManager.totTime = 0;
        GuiManager.totStar = 0;
    }
}
