/*
 * Keeps the player's locally saved state in a serializable nested class: sound and message
 * switches, Facebook binding, opened worlds, quit time, teams, sort choice and popup counters.
 * PlayerInitialData is a ScriptableObject asset that holds the starting local data, the server
 * account and attribute data, and the initial teams. DeepClone copies the local data by writing it
 * out and reading it back with binary serialization.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;



public class PlayerData
{
    /// <summary>
    /// 本地資料
    /// </summary>
    [System.Serializable]
    public class PlayerLocalSaveData
    {
        #region 聲音設定
        //  聲音
        public bool m_IsSoundOn;
        // 音樂
        public bool m_IsMusicOn;

        // 活動通知訊息
        public bool m_IsMessageOn;

        public SystemLanguage m_LastSelectLanguage;
        #endregion


        #region Facebook綁定資料
        // 是否有綁定Facebook
        public bool m_IsBind;

        // FacebookID
        public string m_FacebookID;

        // Facebook原名稱，防綁定改名用
        public string m_FacebookName = "KeyMan";

        // Facebook Mail(個人信箱，可分辨不同的Mail)
        public string m_FacebookMail;
        #endregion

        #region 世界世界
        // 是否第一次進遊戲
        public bool m_IsFirstInGame;
        #endregion

        #region 世界開啟紀錄
        // 開啟世界清單
        public List<int> m_OpenedWorldList;
        #endregion

        #region 離開遊戲時間
        // 離開遊戲時間
        public System.DateTime m_LastQuitTime;
        // 停留在遊戲內的時間(秒)
        public long m_LoginTime;
        #endregion

        public Packet.team m_CurrentTeam;

        /// 所有擁有過的角色rid清單
        public List<Packet.team> m_OwnedTeam = new List<Packet.team>();

        public UIFilterWindow.SortTypeEnumList m_SortType;

        public int lastSelectSingleStageDifficulty; // 上次選擇的隨機副本的難度

        public List<int> m_NewCharacterIDList = new List<int>();

        public int bonusAccumulation;

        public bool hasQuickGuideChecked;

        public bool isSpecialSaleDisabled; //是否不開啟限時特賣

        public int specialOfferPopTimes; //限時特賣幾分鐘內彈快捷窗
        public int firstPaymentPopTimes; //第一次儲值幾分鐘內彈快捷窗

        /// <summary>
        /// Starts at DateTime.MinValue, the earliest value DateTime can hold, so any real date
        /// compared against it is later.
        /// </summary>
        public System.DateTime nextOpenNoticePageDate = DateTime.MinValue;

        /// <summary>
        /// Gives an independent copy of the whole object graph, lists included. Serialize throws if
        /// any field's type is not marked serializable.
        /// </summary>
        public PlayerLocalSaveData DeepClone()
        {
            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, this);
                // Writing leaves the stream position at the end, so it must go back to the start
                // or Deserialize has nothing to read.
                memoryStream.Seek(0, SeekOrigin.Begin);
                return binaryFormatter.Deserialize(memoryStream) as PlayerLocalSaveData;
            }
        }
    }
}

public class PlayerInitialData : ScriptableObject
{

    [System.Serializable]
    public class PlayerIniTeam
    {
        public string m_ItemID;
        public string m_OrbID;
        public string m_DiceID;
        /// <summary>
        /// Five slots, each null until assigned.
        /// </summary>
        public string[] m_CharacterIDAry = new string[5];
    }

    // 本地initial資料
    public PlayerData.PlayerLocalSaveData m_InitialLocalSaveData;


    // 伺服器initial資料
    [Header("初始帳號資料")]
    public Packet.UserData remoteData;

    // 帳號Attribute資料
    [Header("初始帳號Attribute資料")]
    public Packet.AttributeUnit remoteAttData;

    [Header("初始隊伍設定")]
    public List<PlayerIniTeam> IniTeamList = new List<PlayerIniTeam>();

}
