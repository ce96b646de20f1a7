/*
 * Wires the button to switch to the Home scene through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => GameManager.instance.SwitchScene("Home"));
    }

    void Update()
    {

    }
}
