/*
 * Shows gacha results as capsules in the lobby. Initial takes a result list, or DataCenter's
 * stored list when given null, and spawns one capsule prefab per result, chosen by rarity.
 * TriggerAnimation then plays a single or ten-pull intro chosen by the result count and by
 * m_LastGachaType, which callers set beforehand, and ReleaseCapsule destroys the spawned capsules.
 * The remaining methods forward sound and tip requests to AudioManager and UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Packet;

public class SceneLobbyGachaShowPanel : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public AudioManager m_AudioManager;

    public List<GashaponRes> lastGachaResultList;

    [Header("Runtime Param.")]
    public UIGacha.GachaTypeList m_LastGachaType;

    [Header("Editor Ref.")]
    public Animator m_PanelAnimator;

    public GameObject m_Banana;
    public GameObject[] m_BananaType;

    public Transform m_CapsuleTransform;

    public Transform[] m_MultiCapsuleTransformAry;

    public GameObject[] CapsulePrefabAry;

    private void Awake()
    {
        m_AudioManager = MonoSingleton<AudioManager>.Instance;
    }

    public void Initial(List<GashaponRes> _lastGachaResultList = null)
    {
        lastGachaResultList = _lastGachaResultList == null ? MonoSingleton<DataCenter>.Instance.lastGachaResultList : _lastGachaResultList;
        InitialCapsuleByRarity();
    }

    private void InitialCapsuleByRarity()
    {
        for (int t = 0; t < lastGachaResultList.Count; t++)
        {
            int rare = 0;

            // Integer division by 100000 picks out codes 200000 to 299999 as pet results, whose
            // rarity indexes CapsulePrefabAry. Every other result uses prefab 0.
            if (lastGachaResultList[t].gashapon_code / 100000 == 2)
            {
                MonoSingleton<DataCenter>.Instance.GetCharacterParam(lastGachaResultList[t].gashapon_pet.pet_code);
                rare = MonoSingleton<DataCenter>.Instance.GetCharacterParam(lastGachaResultList[t].gashapon_pet.pet_code).m_Rarity;
            }

            GameObject tmpObject = Instantiate(CapsulePrefabAry[rare]);
            // With more than one result, result t goes into slot t, so m_MultiCapsuleTransformAry
            // needs at least as many entries as there are results. A single result goes under
            // m_CapsuleTransform. Resetting local position and scale centres the capsule on its
            // parent.
            tmpObject.transform.SetParent(lastGachaResultList.Count > 1 ? m_MultiCapsuleTransformAry[t] : m_CapsuleTransform);
            tmpObject.transform.localPosition = Vector3.zero;
            tmpObject.transform.localScale = Vector3.one;
        }
    }

    public void TriggerAnimation()
    {
        // Requires Initial to have run so the list is set. An empty or one-item list plays the
        // single intro triggers. m_BananaType[0] shows only for Gold and m_BananaType[1] for every
        // other type, and unknown types reuse the Event triggers.
        if (lastGachaResultList.Count <= 1)
        {
            switch (m_LastGachaType)
            {
                case UIGacha.GachaTypeList.Gold:
                    m_PanelAnimator.SetTrigger("In_Coin");
                    m_BananaType[0].SetActive(true);
                    m_BananaType[1].SetActive(false);
                    break;

                case UIGacha.GachaTypeList.Emerald:
                    m_PanelAnimator.SetTrigger("In_Diamond");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;

                case UIGacha.GachaTypeList.Event:
                    m_PanelAnimator.SetTrigger("In_Event");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;

                default:
                    m_PanelAnimator.SetTrigger("In_Event");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
            }
        }
        else if (lastGachaResultList.Count > 1)
        {
            switch (m_LastGachaType)
            {
                case UIGacha.GachaTypeList.Gold:
                    m_PanelAnimator.SetTrigger("In_CoinX10");
                    m_BananaType[0].SetActive(true);
                    m_BananaType[1].SetActive(false);
                    break;

                case UIGacha.GachaTypeList.Emerald:
                    m_PanelAnimator.SetTrigger("In_DiamondX10");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;

                case UIGacha.GachaTypeList.Event:
                    m_PanelAnimator.SetTrigger("In_EventX10");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
                default:
                    m_PanelAnimator.SetTrigger("In_EventX10");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
            }
        }
    }

    public void ReleaseCapsule()
    {
        // Clears both the multi-pull slots and the single slot, since Initial may have filled
        // either. Destroy takes effect at the end of the frame, so the child lists do not change
        // while they are being iterated.
        foreach (var item in m_MultiCapsuleTransformAry)
        {
            foreach (Transform tmp in item)
            {
                Destroy(tmp.gameObject);
            }
        }
        foreach (Transform tmp in m_CapsuleTransform)
        {
            Destroy(tmp.gameObject);
        }
    }

    public void PlayFlowSE(FlowSEList _FLowSE)
    {
        // The enum is passed as its integer value.
        m_AudioManager.PlayFlowSE((int)_FLowSE);
    }

    public void PlayBattleSE(BattleSEList _BattleSE)
    {
        m_AudioManager.PlayBattleSE((int)_BattleSE);
    }

    public void EnableDragTip()
    {
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGachaShow.SlideScreenAnimator.SetBool("Msg", true);
    }
}
