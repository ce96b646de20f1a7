using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text that shows a number, at once or counting up to it.
/// </summary>
public class NumberText : MonoBehaviour
{
    int number;

    public void Reset(int value)
    {
        OnNumberUpdate(value);
    }

    public void Tween(int value)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", (float)number, "to", (float)value, "time", 1f, "onupdate", "OnNumberUpdate"));
    }

    public void OnNumberUpdate(float value)
    {
        number = Mathf.RoundToInt(value);
        GetComponent<Text>().text = number.ToString();
    }
}
