/*
 * Every frame, copies the player's score from the game controller into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour
{
    private Text text;

    private void Start()
    {
        text = GetComponent<Text>();
    }

    private void Update()
    {
        text.text = GameController.GetInstance().player.score.ToString();
    }
}
