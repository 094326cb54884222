/*
 * Shows a friend's profile picture: in Start, unless the icon stands for the local player, it asks
 * the shared socket manager's Facebook agent for m_PlayerID's image.
 */
using UnityEngine;

public class UIFBIcon : MonoBehaviour {
    public UnityEngine.UI.Image m_PlayerImage;
    public string m_PlayerName;
    public string m_PlayerID;
    public int m_PlayerProgress;
    public bool m_IsPlayer;
    public DataCenter.FriendData m_FriendData;

    void Start () {
        if ( ! m_IsPlayer ) {
            this.FetchUserImg();
        }
    }

    void FetchUserImg() {
        SocketNetManager SocketNet = MonoSingleton<SocketNetManager>.Instance;

        SocketNet.m_FacebookAgent.RequestFBUserImage( this.m_PlayerID , FetchUserImgHandler );
    }

    /// <summary>
    /// Callback for the image request; the received sprite replaces whatever m_PlayerImage showed,
    /// so m_PlayerImage must be assigned.
    /// </summary>
    void FetchUserImgHandler( Sprite _RcvTexture ) {
        this.m_PlayerImage.sprite = _RcvTexture;
    }
}
