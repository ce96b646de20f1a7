/*
 * Game-over panel that finds its kills and score counters once, hides itself, and on each open
 * counts both up from 0 to the player's values from GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOvePanel : Panel
{
    NumberText kills;
    NumberText score;

    protected override void OnStart()
    {
        var killsPanel = transform.Find("InnerPanel/Kills");
        kills = killsPanel.Find("Text").GetComponent<NumberText>();
        var scorePanel = transform.Find("InnerPanel/Score");
        score = scorePanel.Find("Text").GetComponent<NumberText>();
        gameObject.SetActive(false);
    }

    protected override void OnOpen()
    {
        kills.Reset(0);
        score.Reset(0);
        kills.Tween(GameController.GetInstance().player.kills);
        score.Tween(GameController.GetInstance().player.score);
    }
}
