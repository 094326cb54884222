/*
 * Stands in for a Facebook session: initialization, login, name, friend and gift requests report
 * success at once with empty data, and the invite and ask windows do nothing. Only the profile
 * picture request does real work: it downloads the Graph picture URL in a coroutine on this
 * MonoBehaviour and hands back a Sprite.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class FacebookAgent : MonoBehaviour
{
    public bool m_IsInitialized
    {
        get
        {
			return true;
        }
    }

    public bool m_IsLoggedIn
    {
        get
        {
			return true;
        }
    }

    public string m_UserID
    {
        get
        {
			return string.Empty;
        }
    }
    
    public string m_UserRegenID
    {
        get
        {
            // Reverses the user ID's characters, prefixes "1" so that leading zeros of the
            // reversed text survive parsing, adds 12768246 and formats the sum in lowercase hex.
            // For example, an ID "123" gives 1321 + 12768246 = 12769567, which is "c2d91f". An ID
            // of more than 18 digits overflows long.Parse, and a non-digit makes it throw.
            return System.Convert.ToString(long.Parse("1" + new string(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(m_UserID)))) + 12768246, 16);
        }
    }

    public void InitialFacebook(System.Action<bool> _InitialReaction = null)
    {
        if (_InitialReaction != null)
        {
            _InitialReaction(true);
        }
    }

    public void LoginFacebook(System.Action<bool> _LoginReaction = null)
    {
        if (_LoginReaction != null)
            _LoginReaction(true);
    }

    public void RequestUserName(System.Action<bool, string> _RequestNameReaction = null)
    {
        if (_RequestNameReaction != null)
        {
            _RequestNameReaction(true, string.Empty);
        }
    }

    public void RequestUserFriends(System.Action<bool, List<DataCenter.FriendData>> _RequestFriendsReaction)
    {
        if (_RequestFriendsReaction != null)
        {
            _RequestFriendsReaction(true, new List<DataCenter.FriendData>());
        }
    }

    public void RequestInviteFriend(List<string> _FriendToken)
    {
    }

    public void OpenInviteWindow()
    {
    }

    public void OpenAskGoldWindow()
    {
    }

    public void RequestSendGift(List<DataCenter.FriendData> _friends, System.Action<bool> _sendGiftReaction = null)
    {
		if (_sendGiftReaction != null)
		{
			_sendGiftReaction(true);
		}
    }

    public void RequestFBUserImage(string _FacebookUID, System.Action<Sprite> _GetImageAction)
    {
        StartCoroutine(LoadFBUserImageCoroutine(_FacebookUID, _GetImageAction));
    }

    IEnumerator LoadFBUserImageCoroutine(string _FacebookUID, System.Action<Sprite> _GetImageAction)
    {
        string ImageURL = "https://graph.facebook.com/" + _FacebookUID + "/picture?width=100&height=100";
        WWW www = new WWW(ImageURL);
        yield return www;

        if (www.error == null)
        {
            Texture2D texture = www.texture;
            // The sprite covers the whole downloaded texture, with its pivot at the centre.
            Sprite MobSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f));
            _GetImageAction(MobSprite);
        }
        else
            _GetImageAction(null);
    }
}
