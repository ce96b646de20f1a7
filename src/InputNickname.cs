/*
 * Edits the saved nickname, doubling as a password box for game modes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InputNickname : MonoBehaviour
{
    private InputField inputText;

    // Use this for initialization
    void Start()
    {
        GameManager.instance.SetNormalMode();
        
        var input = GetComponent<InputField>();
        input.text = GameManager.instance.playerName;

        GetComponent<InputField>().onEndEdit.AddListener(delegate (string text) { UpdateText(text); });
    }

    /// <summary>
    /// The localized brave or treasure password switches mode and is not saved as the name; any
    /// other text resets to normal mode and is saved.
    /// </summary>
    private void UpdateText(string text)
    {
        if(text == Localization.GetText("BravePassword")){
            GameManager.instance.SetBraveMode();
        }else if(text == Localization.GetText("TreasurePassword")){
            GameManager.instance.SetTreasureMode();
        }else{
            GameManager.instance.SetNormalMode();
            GameManager.instance.UpdatePlayerName(text);
        }
    }
}
