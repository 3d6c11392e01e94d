using UnityEngine;

public class ScreenshotControls : MonoBehaviour
{
    int screenshotInc;

    public string path;

    // Use this for initialization
    void Start()
    {
        screenshotInc = 0;
        print(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Captures every frame, numbered from 0, so the file count grows with the frame rate.
        Application.CaptureScreenshot(Application.persistentDataPath + "/" + path + "/screenshot" + screenshotInc + ".png");
        screenshotInc += 1;
    }
}
