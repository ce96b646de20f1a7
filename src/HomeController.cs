/*
 * On the home screen, logs the screen view, calls TaoLu.Gain, and quits when Escape is pressed.
 */
using UnityEngine;

public class HomeController : MonoBehaviour
{
    void Start()
    {
        GoogleAnalyticsV4.instance.LogScreen("Home");
        
        TaoLu.Gain();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
