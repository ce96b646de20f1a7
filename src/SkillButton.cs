/*
 * At start, shows the icon of the player's chosen skill on the attached Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    private void Start()
    {
        transform.GetComponent<Image>().sprite = GameManager.instance.playerSkill.icon;
    }

    private void Update()
    {
    }
}
