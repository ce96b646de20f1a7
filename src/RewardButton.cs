/*
 * On click, logs a reward analytics event, calls TaoLu.Reward and then hides its own button.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardButton : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate () {
            GoogleAnalyticsV4.instance.LogEvent("Reward", "Click", string.Empty, 0);
            TaoLu.Reward();
            gameObject.SetActive(false);
        });

    }
}
