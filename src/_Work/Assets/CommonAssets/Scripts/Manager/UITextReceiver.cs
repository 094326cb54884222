/*
 * Keeps a Text component showing the localized string for m_TextKey in the current language font.
 * It subscribes to LanguageParser.OnLanguageChanged in Awake, fills the text in Start and
 * unsubscribes in OnDestroy. When IsFixedLabelWidth is set, FixedLabel is resized to the text's
 * preferred width plus 50 after each refresh.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITextReceiver : MonoBehaviour
{
    [Header("Runtime Ref.")]
    [Header("Runtime Param.")]
    public string m_CurrentText = "";
    public int m_CurrentTextSize = 0;

    [Header("Editor Ref.")]
    public Text m_TextComponent;
    [Tooltip("調整寬度的圖像標籤, 如有勾選IsFixedLabelWidth才會需要")]
    public Image FixedLabel;

    // Editor Param.
    [Header("Editor Param.")]
    public string m_TextKey;
    [Tooltip("是否使用長寬增減標籤")]
    public bool IsFixedLabelWidth = false;

    private void Reset()
    {
        m_TextComponent = this.gameObject.GetComponent<Text>();
    }

    private void Awake()
    {
        LanguageParser.OnLanguageChanged += RefreshText;

        if (m_TextComponent == null)
        {
            m_TextComponent = this.gameObject.GetComponent<Text>();
        }
    }

    void Start()
    {
        RefreshText();
    }

    void OnDestroy()
    {
        LanguageParser.OnLanguageChanged -= RefreshText;
    }
    /// <summary>
    /// Besides setting text and font, this overload clears the font's character info and requests
    /// the new characters in the font texture, so preferredWidth is measured against current
    /// glyphs.
    /// </summary>
    public void RefreshText()
    {
        // 更新內容
        m_CurrentText = LanguageParser.GetText(m_TextKey);
        m_TextComponent.text = m_CurrentText;
        m_TextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        //-- リセットし明確に文字テキストサイズを再取得する
        m_TextComponent.font.characterInfo = null;
        //変更内容を反映
        m_TextComponent.font.RequestCharactersInTexture(m_TextComponent.text, m_TextComponent.fontSize, m_TextComponent.fontStyle);
        m_TextComponent.FontTextureChanged();
        if (IsFixedLabelWidth)
        {
            // Example: a preferred width of 120 gives a label width of 170, keeping the label's
            // height.
            FixedLabel.rectTransform.sizeDelta = new Vector2(m_TextComponent.preferredWidth + 50, FixedLabel.rectTransform.sizeDelta.y);
        }

    }

    /// <summary>
    /// Event-handler overload; the sender and arguments are ignored.
    /// </summary>
    public void RefreshText(object _Sender, EventArgs _EventArg)
    {
        m_CurrentText = LanguageParser.GetText(m_TextKey);

        if (m_TextComponent != null)
        {
            m_TextComponent.text = m_CurrentText;
            m_TextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        }
        if (IsFixedLabelWidth)
        {
            FixedLabel.rectTransform.sizeDelta = new Vector2(m_TextComponent.preferredWidth + 50, FixedLabel.rectTransform.sizeDelta.y);
        }
    }
}
