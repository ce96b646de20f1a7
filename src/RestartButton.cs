/*
 * Hooks the attached button so each click asks the game controller singleton to restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestartButton : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate () {
            GameController.GetInstance().Restart();
        });
    }
}
