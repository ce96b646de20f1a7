/*
 * One card in the shop's skill row. It is cloned from the first card and fills its icon, localized
 * name and cost from the skill config at its index, then shifts itself sideways by index. Clicking
 * selects an unlocked skill, buys a locked one, or calls TaoLu.Earn when the purchase fails. Every
 * frame it shows a lock with the cost, a selected marker, or nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillItem : MonoBehaviour
{
    int index;

    GameObject coin;
    GameObject marker;
    Image markerImage;


    public static SkillItem Create(GameObject firstItem, int index)
    {
        var instance = Instantiate(firstItem);
        // Passing false keeps the clone's local coordinates, so Start can offset it from the first
        // card's spot.
        instance.transform.SetParent(firstItem.transform.parent, false);
        var skillItem = instance.GetComponent<SkillItem>();
        skillItem.index = index;
        return skillItem;
    }

    private void Start()
    {
        var config = GameManager.instance.skillConfigs[index];
        gameObject.name = config.name;
        transform.Find("Icon").GetComponent<Image>().sprite = config.icon;
        transform.Find("Icon/Name").GetComponent<Text>().text = Localization.GetText("Skill" + index);
        transform.Find("Coin/Cost").GetComponent<Text>().text = config.cost.ToString();
        // Each index adds one item width. Index 0 stays where the first card is, and a width of
        // 200 puts index 2 at +400.
        var x = transform.localPosition.x + index * GameManager.instance.skillItemWidth;
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        coin = transform.Find("Coin").gameObject;
        marker = transform.Find("Marker").gameObject;
        markerImage = marker.GetComponent<Image>();

        GetComponent<Button>().onClick.AddListener(delegate () {
            if (GameManager.instance.IsSkillUnlocked(index))
            {
                GoogleAnalyticsV4.instance.LogEvent("Shop", "Select", "Skill" + index, 0);
                GameManager.instance.SelectSkill(index);
            }
            else if (GameManager.instance.BuySkill(index))
            {
                GoogleAnalyticsV4.instance.LogEvent("Shop", "Buy", "Skill" + index, 0);
            }
            else
            {
                Debug.Log("Not enough coins");
                GoogleAnalyticsV4.instance.LogEvent("Shop", "Earn", "Skill" + index, 0);
                TaoLu.Earn();
            }
        });
    }

    void Update()
    {
        if (!GameManager.instance.IsSkillUnlocked(index))
        {
            coin.SetActive(true);
            marker.SetActive(true);
            markerImage.sprite = GameManager.instance.lockedSprite;
        }
        else if (GameManager.instance.IsSkillSelected(index))
        {
            coin.SetActive(false);
            marker.SetActive(true);
            markerImage.sprite = GameManager.instance.selectedSprite;
        }
        else
        {
            coin.SetActive(false);
            marker.SetActive(false);
        }
    }
}
