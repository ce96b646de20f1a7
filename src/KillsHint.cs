using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Names the snake the player killed in its colour, rises and fades, then hands itself back to the
/// GameController.
/// </summary>
public class KillsHint : MonoBehaviour
{
    Text text;
    Vector3 localPosition;

    void Awake()
    {
        text = GetComponent<Text>();
        localPosition = transform.localPosition;
    }

    public void Show(string message, Color color)
    {
        text.text = message;
        text.color = color;
        iTween.MoveBy(gameObject, iTween.Hash("y", 50f, "time", 1f, "easetype", iTween.EaseType.easeInOutSine));
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1.5f, "onupdate", "OnAlphaUpdate", "oncomplete", "OnComplete"));
    }

    public void Reset()
    {
        transform.localPosition = localPosition;
    }

    public void OnAlphaUpdate(float alpha)
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
    }

    public void OnComplete()
    {
        GameController.GetInstance().RecycleKillsHint(this);
    }
}
