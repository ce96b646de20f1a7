/*
 * On click, records a share event with Google Analytics and then calls TaoLu.Share.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareButton : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate () {
            GoogleAnalyticsV4.instance.LogEvent("Home", "Share", string.Empty, 0);
            TaoLu.Share();
        });

    }
}
