/*
 * Shows an ad through Advertisement.Show from a static method, so no instance is needed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public static void showUnityAd()
    {
        Advertisement.Show();
    }
}
