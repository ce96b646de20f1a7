/*
 * Shows a localized combo count, fades the text from full to zero alpha over one second through
 * iTween callbacks, then returns itself to the GameController; Reset restores the colour read in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's combo count, fades, then hands itself back to the GameController.
/// </summary>
public class ComboHint : MonoBehaviour
{
    Text text;
    Color color;

    void Awake()
    {
        text = GetComponent<Text>();
        color = text.color;
    }

    public void Show(int combo)
    {
        // With combo 3 and English texts, this shows "3 kills combo!".
        text.text = string.Format(Localization.GetText("ComboHint"), combo);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "OnAlphaUpdate", "oncomplete", "OnComplete"));
    }

    public void Reset()
    {
        text.color = color;
    }

    public void OnAlphaUpdate(float alpha)
    {
        text.color = new Color(color.r, color.g, color.b, alpha);
    }

    public void OnComplete()
    {
        GameController.GetInstance().RecycleComboHint(this);
    }
}
