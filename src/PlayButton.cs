/*
 * Wires the button to switch to the Game scene through GameManager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => GameManager.instance.SwitchScene("Game"));
    }
}
