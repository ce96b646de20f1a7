/*
 * Shows one leaderboard row. It tints its texts with a snake's color, gives the player's row a
 * faint background, and moves the row vertically by rank on every update.
 */
using UnityEngine;
using UnityEngine.UI;

public class Record : MonoBehaviour
{
    private RectTransform rectTransform;
    private Text nameText;
    private Text rankText;
    private Text scoreText;
    private float offsetY;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // The row's starting y is kept as the per-rank step, so rank 1 sits at y 0. For example,
        // offsetY -30 places rank 3 at -60.
        offsetY = rectTransform.localPosition.y;
        nameText = transform.FindChild("Name").GetComponent<Text>();
        rankText = transform.FindChild("Rank").GetComponent<Text>();
        scoreText = transform.FindChild("Score").GetComponent<Text>();
    }

    public void Init(Color color, string name, int rank, bool isPlayer)
    {
        // Only the player's row keeps its Image, at 25% alpha; every other row has the Image
        // destroyed.
        if (isPlayer)
            GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.25f);
        else
            Destroy(GetComponent<Image>());
        rectTransform.localPosition = new Vector3(
            rectTransform.localPosition.x,
            offsetY * (rank - 1),
            rectTransform.localPosition.z);
        nameText.color = color;
        rankText.color = color;
        scoreText.color = color;
        nameText.text = name;
    }

    public void UpdateRecord(int rank, int kills, int score)
    {
        rectTransform.localPosition = new Vector3(
            rectTransform.localPosition.x,
            offsetY * (rank - 1),
            rectTransform.localPosition.z);
        rankText.text = rank.ToString();
        scoreText.text = score.ToString();
    }
}
