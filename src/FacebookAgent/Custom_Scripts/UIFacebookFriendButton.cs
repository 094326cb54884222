/*
 * Shows one Facebook friend as a row with a name and a picture. Its toggle adds the friend to or
 * removes the friend from the panel's list of gold recipients.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFacebookFriendButton : MonoBehaviour
{
	[Header("Runtime Ref.")]
	public FacebookAgent m_FacebookAgent;

	public DataCenter.FriendData m_Friend;

	public UICommunityPanel m_UICommunityPanel;

	[Header("Editor Ref.")]
	public Image m_FriendImageComponent;

	public Text m_FriendNameTextComponent;

	public Button m_ButtonComponent;

	public Text m_FriendRankTextComponent;

	[Space(10f)]
	public GameObject sendUnavableTextGameObject;

	public GameObject sendAvableToggleGameObject;

	private void Awake()
	{
		// The rank text's parent is hidden, so the rank set to "1" in Start is not shown.
		m_FriendRankTextComponent.transform.parent.gameObject.SetActive(false);
		m_FacebookAgent = MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent;
	}

	private void OnEnable()
	{
	}

	private void Start()
	{
		m_FriendNameTextComponent.text = m_Friend.m_Name;
		m_FriendRankTextComponent.text = "1";
		RefreshSendButtonUI();
		RequestUserImage();
		RefreshBtnStates();
	}

	private void RequestUserImage()
	{
		m_FacebookAgent.RequestFBUserImage(m_Friend.m_SNSID, GetUserImgAction);
	}

	private void GetUserImgAction(Sprite _Sprite)
	{
		// The image arrives asynchronously. The check skips it if the image component has been
		// destroyed or no sprite came back.
		if ((bool)m_FriendImageComponent && _Sprite != null)
		{
			m_FriendImageComponent.sprite = _Sprite;
		}
	}

	private void SendStaminaTimeoutAction()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
	}

	private void RefreshSendButtonUI()
	{
	}

	public void SetFriend(bool _Input)
	{
		if (_Input)
		{
			m_UICommunityPanel.m_SendGoldFriendList.Add(m_Friend);
		}
		else
		{
			// Remove drops one matching entry, so the list tracks the toggle only if each on is
			// followed by an off.
			m_UICommunityPanel.m_SendGoldFriendList.Remove(m_Friend);
		}
	}

	public void RefreshBtnStates()
	{
		// Exactly one of the two objects shows, depending on whether sending to this friend is
		// possible.
		sendUnavableTextGameObject.SetActive(!m_Friend.IsSendAvable());
		sendAvableToggleGameObject.SetActive(m_Friend.IsSendAvable());
	}
}
