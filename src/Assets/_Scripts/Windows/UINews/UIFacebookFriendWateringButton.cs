/*
 * Fills one friend entry: Start shows the friend's name and asks the Facebook agent for the
 * picture of that SNS ID, which GetUserImgAction puts on the image when it arrives. m_FriendData
 * must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 每個朋友按鈕
/// </summary>
public class UIFacebookFriendWateringButton : MonoBehaviour
{
    [Header("Editor Ref")]
    public Image m_FriendImageComponent;
    public Text m_FriendNameTextComponent;
    public Text m_FriendStarCountTextComponent;

    [Header("Runtime Ref")]
    public SocketNetManager m_SocketNetManager;
    public DataCenter.FriendData m_FriendData;

    void Awake()
    {
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
    }

    void Start()
    {
        m_FriendNameTextComponent.text = m_FriendData.m_Name;
        RequestUserImage();
    }

    void RequestUserImage()
    {
        m_SocketNetManager.m_FacebookAgent.RequestFBUserImage(m_FriendData.m_SNSID, GetUserImgAction);
    }

    void GetUserImgAction(Sprite _Sprite)
    {
        m_FriendImageComponent.sprite = _Sprite;
    }



    /// <summary>
    /// Only logs the mail reply's status and whether it equals ReplyStatus.Success.
    /// </summary>
    void WateringFriendReaction(Packet.MessageSendRes _RespPak)
    {
        UnityEngine.Debug.Log(_RespPak.status_code);
        if (_RespPak.status_code == Packet.ReplyStatus.Success.floatValue()) // 成功
        {
            UnityEngine.Debug.Log("澆花程供");
        }
        else // 失敗
        {
            UnityEngine.Debug.Log("澆花不成功");
        }
    }
}
