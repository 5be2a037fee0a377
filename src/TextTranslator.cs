/*
 * Sets its Text to the entry for GameData.LanguageID each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTranslator : MonoBehaviour
{
    public string[] Strings;

    void OnEnable()
    {
        UpdateString();
    }

    public void UpdateString()
    {
        GetComponent<Text>().text = Strings[GameData.LanguageID];
    }
}
