/*
 * Builds the skin grid by cloning the first card for every other skin config. For each new row, it
 * grows the scroll content, its parent viewport and the viewport's parent mask by one item height
 * so the whole grid fits.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinPanel : MonoBehaviour
{
    private void Start()
    {
        var scrollRectTransform = GetComponent<RectTransform>();
        var viewportRectTransform = scrollRectTransform.parent.GetComponent<RectTransform>();
        var maskRectTransform = viewportRectTransform.parent.GetComponent<RectTransform>();
        var firstItem = scrollRectTransform.GetChild(0).gameObject;
        float scrollContentHeight = scrollRectTransform.sizeDelta.y;
        float viewportContentHeight = viewportRectTransform.sizeDelta.y;
        float maskHeight = maskRectTransform.sizeDelta.y;
        for (int i = 1; i < GameManager.instance.skinConfigs.Length; ++i)
        {
            SkinItem.Create(firstItem, i);
            // A new row starts whenever i is a multiple of the column count. With 4 columns, cards
            // 4 and 8 add rows, so 10 skins give 2 extra rows.
            if (i % GameManager.instance.numSkinColumns == 0)
            {
                scrollContentHeight += GameManager.instance.skinItemHeight;
                viewportContentHeight += GameManager.instance.skinItemHeight;
                maskHeight += GameManager.instance.skinItemHeight;
            }
        }
        scrollRectTransform.sizeDelta = new Vector2(scrollRectTransform.sizeDelta.x, scrollContentHeight);
        viewportRectTransform.sizeDelta = new Vector2(viewportRectTransform.sizeDelta.x, viewportContentHeight);
        maskRectTransform.sizeDelta = new Vector2(maskRectTransform.sizeDelta.x, maskHeight);
    }
}
