/*
 * Logs the Shop screen view on start and switches back to Home when Escape, which is also the
 * Android back key, is pressed.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
    private void Start()
    {
        GoogleAnalyticsV4.instance.LogScreen("Shop");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            GameManager.instance.SwitchScene("Home");
    }
}
