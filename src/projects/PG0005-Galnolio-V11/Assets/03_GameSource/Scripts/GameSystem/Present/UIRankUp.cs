/*
 * Shows a rank-up window that lists what improved between two ranks. Once m_RankData is assigned,
 * SetRankUpMessage writes the old and new rank and adds message bars under the grid, choosing the
 * bars by the packet's type. All bar texts come from the language dictionary that Start loads, so
 * Start has to run before SetRankUpMessage is called. OpenWindow and CloseWindow drive the
 * animator's "InOut" bool. IsShowRankFinish and IsCloseWindow let the caller poll the animator's
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRankUp : MonoBehaviour
{
    [Header("Editor Ref.")]
    public Animator m_WindowAnimator;
    public Text m_OldRankText;
    public Text m_NewRankText;
    public Transform m_MessageGridTransform;

    public GameObject m_RankUpFriendPrefab;
    public GameObject m_RankUpCoinPrefab;
    public GameObject m_RankUpMessagePrefab;

    [Header("Runtime Ref.")]
    public Packet.RankUpMessage m_RankData;

    [Header("Editor Parm.")]
    Dictionary<string, string> m_RankUpTextDic;
    #region 一般方法
    void Start()
    {
        m_RankUpTextDic = LanguageParser.LoadLangXML("/Other/X00003.xml");
    }

    public void SetRankUpMessage()
    {
        if (m_RankData != null)
        {
            bool haveFriendMessage = false;
            bool haveCoinMessage = false;
            bool haveOtherMessage = false;

            // Each type turns on a fixed set of optional bars. Any type other than 1 to 6 leaves
            // all three flags false, so only the rank-difference bars can appear.
            if (m_RankData.type == 1) //大魔王之路(後)
            {
                haveFriendMessage = true;
                haveCoinMessage = true;
            }
            else if (m_RankData.type == 2) // 大魔王之路(前)
            {
                haveFriendMessage = true;
                haveOtherMessage = true;
                haveCoinMessage = true;
            }
            else if (m_RankData.type == 3) // 賺爆之路(後)
            {
                haveFriendMessage = true;
                haveCoinMessage = true;
            }
            else if (m_RankData.type == 4) // 賺爆之路(前)
            {
                haveOtherMessage = true;
                haveCoinMessage = true;
            }
            else if (m_RankData.type == 5) // 通用
            {
                haveCoinMessage = true;
            }
            else if (m_RankData.type == 6) // 自噴之路
            {
                haveOtherMessage = true;
                haveCoinMessage = true;
            }


            m_OldRankText.text = m_RankData.origin_rank.ToString();
            m_NewRankText.text = m_RankData.rank.ToString();

            int originalLevelRank = m_RankData.origin_rank - (m_RankData.origin_rank / GameSetting.ADV_RANK_BASE);
            int levelRank = (m_RankData.rank - (m_RankData.rank / GameSetting.ADV_RANK_BASE)) - originalLevelRank; //當前段的差異
            // No bar is added when the difference is zero or negative.
            if (levelRank > 0)
            {
                // Bars are added in a fixed order: level, advanced, friend, coin, other. That
                // creation order sets their order in the grid.
                GameObject tmpGameObject = (GameObject)MonoBehaviour.Instantiate(m_RankUpMessagePrefab);
                UIRankUpMessageBar tmpUIRankUpMessageBar = tmpGameObject.GetComponent<UIRankUpMessageBar>();
                // The dictionary indexer throws if the key is missing from the loaded XML.
                string sText = m_RankUpTextDic["Message_1300007"];
                sText += levelRank.ToString();
                tmpUIRankUpMessageBar.m_MessageText.text = sText;

                //add child
                tmpGameObject.transform.SetParent(m_MessageGridTransform);
                // SetParent keeps the world transform, so the local scale and position are reset
                // after parenting.
                tmpGameObject.transform.localScale = Vector3.one;
                tmpGameObject.transform.localPosition = Vector3.zero;
            }


            int originalAdvRank = (m_RankData.origin_rank / GameSetting.ADV_RANK_BASE);
            int advRank = (m_RankData.rank / GameSetting.ADV_RANK_BASE) - originalAdvRank; //進階差異
            if (advRank > 0)
            {
                GameObject tmpGameObject = (GameObject)MonoBehaviour.Instantiate(m_RankUpMessagePrefab);
                UIRankUpMessageBar tmpUIRankUpMessageBar = tmpGameObject.GetComponent<UIRankUpMessageBar>();
                string sText = m_RankUpTextDic["Message_1300008"];
                sText += advRank.ToString();
                tmpUIRankUpMessageBar.m_MessageText.text = sText;

                //add child
                tmpGameObject.transform.SetParent(m_MessageGridTransform);
                tmpGameObject.transform.localScale = Vector3.one;
                tmpGameObject.transform.localPosition = Vector3.zero;
            }


            if (haveFriendMessage)
            {
                // Friend and coin bars use their own prefabs and also fill the old and new value
                // texts.
                GameObject tmpGameObject = (GameObject)MonoBehaviour.Instantiate(m_RankUpFriendPrefab);
                UIRankUpMessageBar tmpUIRankUpMessageBar = tmpGameObject.GetComponent<UIRankUpMessageBar>();
                tmpUIRankUpMessageBar.m_MessageText.text = m_RankUpTextDic["Message_1300004"];
                tmpUIRankUpMessageBar.m_OldValueText.text = m_RankData.oringin_friend_present.ToString();
                tmpUIRankUpMessageBar.m_NewValueText.text = m_RankData.friend_present.ToString();

                //add child
                tmpGameObject.transform.SetParent(m_MessageGridTransform);
                tmpGameObject.transform.localScale = Vector3.one;
                tmpGameObject.transform.localPosition = Vector3.zero;
            }


            if (haveCoinMessage)
            {
                GameObject tmpGameObject = (GameObject)MonoBehaviour.Instantiate(m_RankUpCoinPrefab);
                UIRankUpMessageBar tmpUIRankUpMessageBar = tmpGameObject.GetComponent<UIRankUpMessageBar>();
                tmpUIRankUpMessageBar.m_MessageText.text = m_RankUpTextDic["Message_1300003"];
                tmpUIRankUpMessageBar.m_OldValueText.text = m_RankData.origin_gold_tree_harvest_amount.ToString();
                tmpUIRankUpMessageBar.m_NewValueText.text = m_RankData.gold_tree_harvest_amount.ToString();

                //add child
                tmpGameObject.transform.SetParent(m_MessageGridTransform);
                tmpGameObject.transform.localScale = Vector3.one;
                tmpGameObject.transform.localPosition = Vector3.zero;
            }


            // The "other" bar shows only a fixed message and no values.
            if (haveOtherMessage)
            {
                GameObject tmpGameObject = (GameObject)MonoBehaviour.Instantiate(m_RankUpMessagePrefab);
                UIRankUpMessageBar tmpUIRankUpMessageBar = tmpGameObject.GetComponent<UIRankUpMessageBar>();
                tmpUIRankUpMessageBar.m_MessageText.text = m_RankUpTextDic["Message_1300006"];

                //add child
                tmpGameObject.transform.SetParent(m_MessageGridTransform);
                tmpGameObject.transform.localScale = Vector3.one;
                tmpGameObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// 是否已讀完訊息(點擊升等畫面時使用)
    /// </summary>
    public bool IsShowRankFinish()
    {
        // This returns true only while layer 0's current state is named "Loop". In any other state
        // the caller is told the rank display is not finished.
        if(m_WindowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Loop"))
        {
            return true;
        }

        return false;
    }

    public void OpenWindow()
    {
        // Setting "InOut" to true starts the window's in-animation. Setting it to false sends it
        // out.
        m_WindowAnimator.SetBool("InOut", true);
    }

    public void CloseWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
    }

    public bool IsCloseWindow()
    {
        // This reads back only the bool set by CloseWindow, not whether the out-animation has
        // finished playing.
        if(!m_WindowAnimator.GetBool("InOut"))
        {
            return true;
        }

        return false;
    }
    #endregion

    #region 私有方法
    #endregion

    #region 公開方法
    #endregion

    #region 事件方法

    #endregion
}
