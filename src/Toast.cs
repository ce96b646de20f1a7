using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message that stays a second, fades out and hands itself back to the GameController.
/// </summary>
public class Toast : MonoBehaviour
{
    Text text;
    Color color;

    void Awake()
    {
        text = GetComponent<Text>();
        color = text.color;
    }

    public void Show(string message)
    {
        text.text = message;
        // Alpha is capped at 1, so the first half of the time holds the text fully visible.
        iTween.ValueTo(gameObject, iTween.Hash("from", 2f, "to", 0f, "time", 2f, "onupdate", "OnAlphaUpdate", "oncomplete", "OnComplete"));
    }

    public void Reset()
    {
        text.color = color;
    }

    public void OnAlphaUpdate(float alpha)
    {
        text.color = new Color(color.r, color.g, color.b, Mathf.Min(alpha, 1));
    }

    public void OnComplete()
    {
        GameController.GetInstance().RecycleToast(this);
    }
}
