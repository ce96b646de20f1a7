/*
 * Clones the first child into a card for every other skill config and widens the panel by one item
 * width per added card. For example, 4 configs add 3 widths.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillPanel : MonoBehaviour
{
    private void Start()
    {
        var rectTransform = GetComponent<RectTransform>();
        var firstItem = rectTransform.GetChild(0).gameObject;
        float width = rectTransform.sizeDelta.x;
        for (int i = 1; i < GameManager.instance.skillConfigs.Length; ++i)
        {
            SkillItem.Create(firstItem, i);
            width += GameManager.instance.skillItemWidth;
        }
        rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
    }
}
