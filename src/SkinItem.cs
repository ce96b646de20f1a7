/*
 * One card in the shop's skin grid, cloned from the first card and filled from the skin config at
 * its index. A random skin shows the Random child. Other skins draw a head-and-body preview, show
 * their cost, and move into a grid cell by index. Clicking selects, buys, or falls back to
 * TaoLu.Earn, and every frame the card shows a lock, a selected marker, or nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    int index;
    Transform skinTransform;
    Transform randomTransform;

    GameObject coin;
    GameObject marker;
    Image markerImage;

    public static SkinItem Create(GameObject firstItem, int index)
    {
        var instance = Instantiate(firstItem);
        instance.transform.SetParent(firstItem.transform.parent, false);
        var skinItem = instance.GetComponent<SkinItem>();
        skinItem.index = index;
        return skinItem;
    }

    private void Start()
    {
        skinTransform = transform.Find("Skin");
        randomTransform = transform.Find("Random");
        coin = transform.Find("Coin").gameObject;
        marker = transform.Find("Marker").gameObject;
        markerImage = marker.GetComponent<Image>();

        // Renames the GameObject to the skin's name. That name is also the key for the skins table
        // and for every unlock, select and buy call below.
        name = GameManager.instance.skinConfigs[index].name;
        var skin = GameManager.instance.skins[name];
        if (skin.IsRandom())
        {
            skinTransform.gameObject.SetActive(false);
            randomTransform.gameObject.SetActive(true);
        }
        else
        {
            skinTransform.gameObject.SetActive(true);
            randomTransform.gameObject.SetActive(false);
            // The last child of Skin is the head, and the children before it are body segments
            // from front to back, so the one just before the head gets body sprite 0.
            int i = skinTransform.childCount - 1;
            var headImage = skinTransform.GetChild(i--).GetComponent<Image>();
            headImage.sprite = skin.headSprite;
            headImage.SetNativeSize();
            // Head and body previews are both drawn at 70% of their native sprite size.
            headImage.transform.localScale = headImage.transform.localScale.ScaleXY(0.7f, 0.7f);
            int s = 0;
            while (i >= 0)
            {
                var bodyImage = skinTransform.GetChild(i).GetComponent<Image>();
                bodyImage.sprite = skin.GetBodySprite(s);
                bodyImage.SetNativeSize();
                bodyImage.transform.localScale = bodyImage.transform.localScale.ScaleXY(0.7f, 0.7f);
                --i;
                ++s;
            }
            transform.Find("Coin/Cost").GetComponent<Text>().text = skin.cost.ToString();

            // With 4 columns, index 6 lands in row 1, column 2: one item height below the first
            // card and two widths to its right.
            var row = index / GameManager.instance.numSkinColumns;
            var column = index % GameManager.instance.numSkinColumns;
            var x = transform.localPosition.x + column * GameManager.instance.skinItemWidth;
            var y = transform.localPosition.y - row * GameManager.instance.skinItemHeight;
            transform.localPosition = new Vector3(x, y, transform.localPosition.z);
        }

        GetComponent<Button>().onClick.AddListener(delegate () {
            if (GameManager.instance.IsSkinUnlocked(name))
            {
                GoogleAnalyticsV4.instance.LogEvent("Shop", "Select", "Skin_" + name, 0);
                GameManager.instance.SelectSkin(name);
            }
            else if (GameManager.instance.BuySkin(name))
            {
                GoogleAnalyticsV4.instance.LogEvent("Shop", "Buy", "Skin_" + name, 0);
            }
            else
            {
                Debug.Log("Not enough coins");
                GoogleAnalyticsV4.instance.LogEvent("Shop", "Earn", "Skin_" + name, 0);
                TaoLu.Earn();
            }
        });
    }

    void Update()
    {
        if (!GameManager.instance.IsSkinUnlocked(name))
        {
            coin.SetActive(true);
            marker.SetActive(true);
            markerImage.sprite = GameManager.instance.lockedSprite;
        }
        else if (GameManager.instance.IsSkinSelected(name))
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
