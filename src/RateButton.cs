/*
 * On each click of this object's Button, logs a Home/Rate analytics event, then calls TaoLu.Rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateButton : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(delegate
		{
			GoogleAnalyticsV4.instance.LogEvent("Home", "Rate", string.Empty, 0L);
			TaoLu.Rate();
		});
	}
}
