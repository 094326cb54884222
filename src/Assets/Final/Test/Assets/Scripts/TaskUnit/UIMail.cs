/*
 * Drives one mail entry: on Start it fills the sender and title texts from the mail's message and
 * item types through LanguageParser, then picks an icon for official notices. Pressing receive
 * sends a handle request for the mail's sid and arms a timeout. A successful reply removes the
 * mail from DataCenter's list and chains a player attribute request under a second timeout. Each
 * reply handler acts only while its own timeout is still pending, so a reply that arrives after
 * its timeout has fired is dropped. When the attributes arrive, the lobby currency texts are
 * refreshed, a reward animation plays, and the entry destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class UIMail : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Packet.message m_Mail;
    [Header("Editor Ref.")]
    public Button m_RcvBtnComponent;
    public Text m_MailSenderTextComponent;
    public Text m_MailTitleTextComponent;
    public Text m_RcvTimeTextComponent;
    public Image m_MailIconImageComponent;
    /// <summary>
    /// InitialMark reads index 1 for gold, 2 for emerald and 3 for item, so the array needs at
    /// least four entries; index 0 is never read here.
    /// </summary>
    public Sprite[] m_MailIconSpriteAry;
    [Space(10)]
    public Animator m_RcvEffectAnimator;

    // Use this for initialization
    void Start()
    {
        Initial();
    }

    void Initial()
    {
        // Only official and activity notices get texts; any other message type leaves both labels
        // unchanged, and InitialMark then returns early for it.
        if (m_Mail.message_type == (int)Packet.EMessageType.officialNotice)
        {
            // A sender id of a single space takes the official-gift branch; any other id is
            // inserted between the FriendsGift01 and FriendsGift02 texts.
            if (m_Mail.sender_access_id == " ")
            {
                switch (m_Mail.item_type)
                {
                    case (int)Packet.ETransferType.gold:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("OfficialGift");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        // For example, an amount of 500 gives the localized gold word followed by
                        // " x500".
                        m_MailTitleTextComponent.text = LanguageParser.GetText("Gold") + " x" + m_Mail.item_amount;
                        break;
                    case (int)Packet.ETransferType.emerald:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("OfficialGift");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        m_MailTitleTextComponent.text = LanguageParser.GetText("Emerald") + " x" + m_Mail.item_amount;
                        break;
                    default:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("OfficialGift");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        // Here the mail content is itself a language key, so content with no entry
                        // shows as #content# from GetText.
                        m_MailTitleTextComponent.text = LanguageParser.GetText(m_Mail.content);
                        break;
                }
            }
            else
            {
                // There is no emerald case in this branch: a non-official-sender emerald mail
                // falls to default and shows its content key as the title.
                switch (m_Mail.item_type)
                {
                    case (int)Packet.ETransferType.gold:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("FriendsGift01") + m_Mail.sender_access_id + LanguageParser.GetText("FriendsGift02");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        m_MailTitleTextComponent.text = LanguageParser.GetText("Gold") + " x" + m_Mail.item_amount;
                        break;
                    default:
                        LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
                        m_MailSenderTextComponent.text = LanguageParser.GetText("FriendsGift01") + m_Mail.sender_access_id + LanguageParser.GetText("FriendsGift02");
                        LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
                        m_MailTitleTextComponent.text = LanguageParser.GetText(m_Mail.content);
                        break;
                }
            }
        }
        else if (m_Mail.message_type == (int)Packet.EMessageType.activityNotice)
        {
            LanguageParser.GetCurrentFont(m_MailSenderTextComponent);
            m_MailSenderTextComponent.text = LanguageParser.GetText("News");
            LanguageParser.GetCurrentFont(m_MailTitleTextComponent);
            m_MailTitleTextComponent.text = LanguageParser.GetText(m_Mail.content);
        }

        InitialMark();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Icons are set only for official notices whose item type is item, gold or emerald; any other
    /// case keeps the sprite already on the Image.
    /// </summary>
    void InitialMark()
    {
        if (m_Mail.message_type != (int)Packet.EMessageType.officialNotice)
        {
            return;
        }

        switch (m_Mail.item_type)
        {
            case (int)Packet.ETransferType.item:
                m_MailIconImageComponent.sprite = m_MailIconSpriteAry[3];
                break;
            case (int)Packet.ETransferType.gold:
                m_MailIconImageComponent.sprite = m_MailIconSpriteAry[1];
                break;
            case (int)Packet.ETransferType.emerald:
                m_MailIconImageComponent.sprite = m_MailIconSpriteAry[2];
                break;
        }
    }

    /// <summary>
    /// Formats the mail's creation time in the culture matching UIManager's current language,
    /// falling back to en-US for any unlisted language.
    /// </summary>
    void InitialRcvTime()
    {
        CultureInfo _CultureInfo;

        switch (MonoSingleton<UIManager>.Instance.m_CurrentLanguage)
        {
            case SystemLanguage.Japanese:
                _CultureInfo = new CultureInfo("ja-JP");
                break;
            case SystemLanguage.ChineseTraditional:
                _CultureInfo = new CultureInfo("zh-TW");
                break;
            case SystemLanguage.Thai:
                _CultureInfo = new CultureInfo("th-TH");
                break;
            default:
                _CultureInfo = new CultureInfo("en-US");
                break;
        }

        // create_date counts milliseconds from 1970-01-01; multiplying by 10000 gives
        // 100-nanosecond ticks, so 1000 becomes 10,000,000 ticks, one second after that start.
        long ticks = m_Mail.create_date * 10000 + new DateTime(1970, 1, 1).Ticks;
        DateTime dt = new DateTime(ticks, DateTimeKind.Utc);

        // Eight hours are subtracted while the value is still tagged UTC; ToLocalTime then applies
        // the device's offset to the shifted result.
        dt = dt.AddHours(-8);
        dt = dt.ToLocalTime();

        switch (m_Mail.message_type)
        {
            case (int)Packet.EMessageType.officialNotice:
                LanguageParser.GetCurrentFont(m_RcvTimeTextComponent);
                // Only the date part uses the chosen culture; the short time is formatted with the
                // thread's current culture.
                m_RcvTimeTextComponent.text = dt.ToString("d", _CultureInfo) + " " + dt.ToString("t");
                break;
            case (int)Packet.EMessageType.activityNotice:
                LanguageParser.GetCurrentFont(m_RcvTimeTextComponent);
                m_RcvTimeTextComponent.text = dt.ToString("d", _CultureInfo);
                break;
        }
    }

    /// <summary>
    /// Shows a loading overlay, arms a timeout of timeoutSetting seconds and asks the server to
    /// receive this one mail; the reply arrives in GetMailAttchmentReaction.
    /// </summary>
    public void GetMailAttchment()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        Invoke("GetMailAttchmentTimeoutReaction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestHandleMail(
            new long[] { m_Mail.message_sid },
            (int)Packet.EMessageHandleType.EMessageHandleType_Receive,
            GetMailAttchmentReaction);
    }

    /// <summary>
    /// A null or empty URL is ignored; anything else is handed to the platform to open.
    /// </summary>
    public void OpenPage(string _URL)
    {
        if (!string.IsNullOrEmpty(_URL))
        {
            Application.OpenURL(_URL);
        }
    }

    /// <summary>
    /// The IsInvoking check makes the timeout and the reply mutually exclusive: if
    /// GetMailAttchmentTimeoutReaction has already run, this reply changes nothing.
    /// </summary>
    void GetMailAttchmentReaction(Packet.MessageActionRes _RespPak)
    {
        if (IsInvoking("GetMailAttchmentTimeoutReaction"))
        {
            CancelInvoke("GetMailAttchmentTimeoutReaction");
            if (_RespPak.status_code == (int)Packet.EMESSAGEGETERRORCODE.EMESSAGEGETERRORCODE_SUCCESS)
            {
                // The overlay stays up on success, because RequestPlayerAttributeDataReaction
                // hides it once the refreshed balances arrive.
                Invoke("RequestPlayerAttributeDataTimeoutAction",
                    MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                MonoSingleton<SocketNetManager>.Instance.RequestPlayerAttributeData(
                    RequestPlayerAttributeDataReaction);
                // The mail leaves the shared list now, before the attribute reply, so it is
                // dropped even if that second request times out.
                MonoSingleton<DataCenter>.Instance.m_Data.m_MailDataList.Remove(m_Mail);
            }
            else if (_RespPak.status_code == -43)
            {
                // Status -43 has its own localized message keyed StatusCode-43; every other
                // failure just hides the overlay without a message.
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(
                    LanguageParser.GetText("StatusCode-43"));
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            }
        }
    }

    /// <summary>
    /// Runs only if no reply came in time: it closes the overlay, reports the failure and drops the
    /// server connection.
    /// </summary>
    void GetMailAttchmentTimeoutReaction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
    }

    /// <summary>
    /// Uses the same guard as the mail reply, so an attribute reply arriving after
    /// RequestPlayerAttributeDataTimeoutAction has run is ignored.
    /// </summary>
    void RequestPlayerAttributeDataReaction(Packet.ReplyUserAttributeUnit _RespPak)
    {
        if (IsInvoking("RequestPlayerAttributeDataTimeoutAction"))
        {
            CancelInvoke("RequestPlayerAttributeDataTimeoutAction");

            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            if (_RespPak.status_code == (int)Packet.EREQUESTUSERATTERRORCODE.EREQUESTUSERATTERRORCODE_SUCCESS)
            {
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.user_attribute;
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
                // The displayed emerald is the sum of two balances; for example, 120 account plus
                // 30 official shows 150.
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_EmeraldTextComponent.text = (
                    MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald +
                    MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();
                // Starts the effect that ends by destroying this entry; OnDestroy stops any
                // coroutine still running if the object goes away first.
                StartCoroutine(PlayEffectAndDesObj());

                if (MonoSingleton<UIManager>.Instance.m_UILobby)
                {
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.RefeshPanelState();
                }
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
            }
        }
    }

    /// <summary>
    /// Disables the button first so GetMailAttchment cannot be triggered again from it while the
    /// effect plays.
    /// </summary>
    IEnumerator PlayEffectAndDesObj()
    {
        m_RcvBtnComponent.interactable = false;

        switch (m_Mail.item_type)
        {
            case (int)Packet.ETransferType.item:
                m_RcvEffectAnimator.SetTrigger("Add_CapsuleBall-2");
                break;
            case (int)Packet.ETransferType.gold:
                m_RcvEffectAnimator.SetTrigger("Add_Coin");
                break;
            case (int)Packet.ETransferType.emerald:
                m_RcvEffectAnimator.SetTrigger("Add_Diamond");
                break;
        }

        // Gives the triggered animation time to leave Idle before polling begins, since the loop
        // below exits as soon as all four layers sit in Idle with no transition.
        yield return new WaitForSeconds(0.5f);

        // Polls once per frame; when the item type sets no trigger, nothing moves the layers, so
        // the loop ends as soon as they are already idle.
        while (
            !(m_RcvEffectAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") &&
            !m_RcvEffectAnimator.IsInTransition(0) &&
            m_RcvEffectAnimator.GetCurrentAnimatorStateInfo(1).IsName("Idle") &&
            !m_RcvEffectAnimator.IsInTransition(1) &&
            m_RcvEffectAnimator.GetCurrentAnimatorStateInfo(2).IsName("Idle") &&
            !m_RcvEffectAnimator.IsInTransition(2) &&
            m_RcvEffectAnimator.GetCurrentAnimatorStateInfo(3).IsName("Idle") &&
            !m_RcvEffectAnimator.IsInTransition(3)))
        {
            yield return null;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Same ending as the mail timeout: the overlay closes, a failure message shows, and the
    /// connection is dropped.
    /// </summary>
    void RequestPlayerAttributeDataTimeoutAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
    }
}
