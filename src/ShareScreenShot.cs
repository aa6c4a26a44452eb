/*
 * Saves a screenshot as screenshot.png; Awake stores the instance in a static field for other
 * scripts to call.
 */
using UnityEngine;

public class ShareScreenShot : MonoBehaviour
{
    public static ShareScreenShot instance;

    private void Awake()
    {
        instance = this;
    }

    public void TakeScreenshot()
    {
        ScreenCapture.CaptureScreenshot("screenshot.png");
    }
}
