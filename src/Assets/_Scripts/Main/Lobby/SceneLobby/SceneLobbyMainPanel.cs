/*
 * Sets up the lobby's main panel: Initial places the current team's models on the boats and hides
 * the community lock. The other fields are animators and transforms assigned in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Packet;

public class SceneLobbyMainPanel : MonoBehaviour
{
    [Header("Editor Ref.")]
    public Animator m_PanelAnimator;

    [Space(10)]
    public Transform m_CamRotRoot;

    [Space(10)]
    public Animator m_StoryUIAnimator;

    public Animator m_TeamUIAnimator;

    public Animator m_VersusUIAnimator;

    public Animator m_MailUIAnimator;

    public Animator m_ShopUIAnimator;

    public Animator m_GachaUIAnimator;

    public Animator m_CommunityUIAnimator;

    public Animator m_OptionUIAnimator;

    public Animator m_RankUIAnimator;

    public Transform[] m_BoatTransform;

    [Space(10)]
    public GameObject communityLock;

    //! 初始化
    public void Initial()
    {
        InitialCharacterModel();
        InitialCommunityLock();
    }

    private void InitialCharacterModel()
    {
        team tmpTeam = MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam;

        List<string> roleList = new List<string>();
        roleList.Add(IDConverter.GetStringID(tmpTeam.captain));
        foreach (var item in tmpTeam.pet_list)
        {
            roleList.Add(IDConverter.GetStringID(item.pet_code));
        }

        // The captain comes first, then the pets in list order. Only the first five get a model,
        // each placed on the boat transform with the same index, and boats beyond the team size
        // stay empty, so m_BoatTransform needs an entry for each placed member.
        for (int t = 0; t < 5; t++)
        {
            if (t < roleList.Count)
            {
                MonoSingleton<ModelManager>.Instance.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(roleList[t], m_BoatTransform[t], Vector3.one, Vector3.zero, false);
            }
        }
    }

    private void InitialCommunityLock()
    {
        communityLock.SetActive(false);
    }
}
