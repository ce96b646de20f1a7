/*
 * Loads the Shop scene on click. Every frame, it shows its New child whenever the game manager
 * reports the player can afford a skill or a skin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
    private GameObject newTag;

    private void Start()
    {
        newTag = transform.Find("New").gameObject;
        GetComponent<Button>().onClick.AddListener(delegate () {
            SceneManager.LoadScene("Shop");
        });
    }

    private void Update()
    {
        newTag.SetActive(GameManager.instance.CanAffordToSkill() ||
                         GameManager.instance.CanAffordToSkin());
    }
}
