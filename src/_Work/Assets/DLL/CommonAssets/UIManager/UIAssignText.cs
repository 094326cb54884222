/*
 * Sets the sibling Text once at Start to the localized string for id, after passing it to
 * LanguageParser.GetCurrentFont; does nothing without a Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAssignText : MonoBehaviour
{
    [SerializeField]
    private string id;

    private void Start()
    {
        Text textComponent = this.gameObject.GetComponent<Text>();
        if (textComponent != null)
        {
            LanguageParser.GetCurrentFont(textComponent);
            textComponent.text = LanguageParser.GetText(id);
        }
    }
}
