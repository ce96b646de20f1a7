/*
 * A floating coin label that Show drifts up 30 units while fading text and icon to transparent
 * over one second. When the fade ends it credits one coin and hands itself back for recycling.
 * Reset restores the position and colors captured in Start so a recycled hint starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinHint : MonoBehaviour
{
	Text text;
	Image coin;

	Color textColor;
	Color coinColor;

	Vector3 localPosition;

	// Use this for initialization
	void Start ()
	{
		text = GetComponent<Text>();
		coin = GetComponentInChildren<Image>();

		localPosition = transform.localPosition;

		textColor = GameController.GetInstance().player.skin.color;
		coinColor = coin.color;

		Reset();
	}

	public void Reset()
	{
		transform.localPosition = localPosition;
		text.color = textColor;
		coin.color = coinColor;
	}

	public void Show()
	{
		iTween.MoveBy(gameObject, iTween.Hash("y", 30f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine));
		// The move ends at 0.5s, but OnComplete hangs off this one-second fade, so the coin is
		// credited only once the label is invisible.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "OnAlphaUpdate", "oncomplete", "OnComplete"));
	}

	public void OnAlphaUpdate(float alpha)
	{
		// iTween calls this by name with the tweened value; only alpha changes, so the colors from
		// Reset persist.
		text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
		coin.color = new Color(coin.color.r, coin.color.g, coin.color.b, alpha);
	}
	
	public void OnComplete()
	{
        GameManager.instance.GainCoins(1);
		GameController.GetInstance().RecycleCoinHint(this);
	}
}
