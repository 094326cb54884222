using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Packet;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using static PlayerData;

public class Player : MonoSingleton<Player>
{
    [Header("Runtime Ref.")]
    public SocketNetManager m_SocketNetManager;
    public PlayerLocalSaveData m_LocalData;
    public UserData m_RemoteData;
    public AttributeUnit m_RemoteAttData;
    public PlayerInitialData m_IniData;
	
    [Header("Runtime Param.")]
    public string m_CurrentPlayingStage;
    public bool openNoticePageFlag = true;
    public bool openFirstPaymentFlag = true;
    public Sprite m_FacebookImage;
    public bool m_isOpenBonusStage = false;
    public int m_VersusWinTimes = 0;
    public int m_BonusWinBaseTimes = 0;
    public bool m_GachaTutorial = false;
    public int m_FreeGachaStatus = 0; //0 免費次數未開放 1 免費抽已解鎖 2 免費次數已抽完
    public int m_FreeGachaRemainTimes = 0;
    public int m_TutorialGachaCharacter = 0;
    public int m_BonusStageID = -1;
   
    public TutorialProgress m_TutorialProgress = TutorialProgress.TutorialProgressComplete;

    protected Player()
    {
    }

    private void Awake()
    {
        m_SocketNetManager = SocketNetManager.Instance;
    }

    private void Start()
    {
        LoadPlayerLocalSaveData();
    }

    private void OnApplicationPause(bool _pauseStatus)
    {
        if (_pauseStatus)
        {
            SavePlayerLocalSaveData();
        }
    } 

    //快速取得玩家名字
    public string GetPlayerName()
    {
        if (m_LocalData.m_IsBind == false) return "KeyMan";
        return m_RemoteData.account_nickname;
    }
    //快速取得玩家擁有的金幣數量
    public int gold
    {
        get
        {
            return m_RemoteAttData.account_gold;
        }
        set
        {
            m_RemoteAttData.account_gold = value;
            if (MonoSingleton<UIManager>.Instance.m_UILobby != null) //如果目前是在大廳場景
            {
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.SetGold(value);
            }
        }
    }
    //快速取得玩家擁有的寶石數量
    public int emerald {
        get {
            return m_RemoteAttData.account_emerald + m_RemoteAttData.official_emerald;
        }
        set
        {
            m_RemoteAttData.account_emerald = value - m_RemoteAttData.official_emerald;
            if (MonoSingleton<UIManager>.Instance.m_UILobby != null) //如果目前是在大廳場景
            {
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.SetDiamond(value);
            }
        }
    }
    //回傳登入token
    public string GetLoginToken()
    {
        string _platform;
#if UNITY_ANDROID
        _platform = "_Android";
#elif UNITY_IOS
        _platform = "_IOS";
#else
        _platform = "_WinEditor";
#endif

        return SystemInfo.deviceUniqueIdentifier + "_" + (int)MonoSingleton<SocketNetManager>.Instance.m_CurrentSelectServer + MonoSingleton<SocketNetManager>.Instance.m_CurrentSelectID + _platform;
    }

    public int GetPlayerWorldBattleScore()
    {
        return (int)m_RemoteData.standing_data.total_score;
    }

    #region 1. 檢查玩家隊列
    //------------------------------------
    public void CheckUserTeams()
    {
        CheckUserRoles();
        CheckUserPets();
        CheckUserProps();
        CheckCurrentTeam();
    }
    //------------------------------------
    public void CheckUserRoles()
    {
        PlayerInitialData _loadedIniData = (PlayerInitialData)Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));

        // 1. remove all owned that are no longer in remote database
        List<team> _removeTeam = new List<team>();
        foreach (team _team in m_LocalData.m_OwnedTeam)
            if (!m_RemoteData.user_role.Exists(role => role.role_code == _team.captain))
                _removeTeam.Add(_team);

        m_LocalData.m_OwnedTeam = m_LocalData.m_OwnedTeam.Except(_removeTeam).ToList();

        // 2. add teams that didn't exist
        // Note: the teams in the DB's user_role have all four skins
        foreach (UserRole _role in m_RemoteData.user_role.Where(x => x.role_code % 10 == 1))
            if (!m_LocalData.m_OwnedTeam.Exists(team => team.captain == _role.role_code))
            {
                team _newTeam = new team();
                _newTeam.captain = _role.role_code;

                _newTeam.pet_list.Add(m_RemoteData.user_pet.Find(x => x.pet_code == IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_CharacterIDAry[1])) ?? new UserPet { pet_code = IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_CharacterIDAry[1]) });
                _newTeam.pet_list.Add(m_RemoteData.user_pet.Find(x => x.pet_code == IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_CharacterIDAry[2])) ?? new UserPet { pet_code = IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_CharacterIDAry[2]) });
                _newTeam.pet_list.Add(m_RemoteData.user_pet.Find(x => x.pet_code == IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_CharacterIDAry[3])) ?? new UserPet { pet_code = IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_CharacterIDAry[3]) });
                _newTeam.pet_list.Add(m_RemoteData.user_pet.Find(x => x.pet_code == IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_CharacterIDAry[4])) ?? new UserPet { pet_code = IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_CharacterIDAry[4]) });
                _newTeam.item_code = string.IsNullOrEmpty(_loadedIniData.IniTeamList[0].m_ItemID) ? 0 : IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_ItemID);
                _newTeam.bead_code = IDConverter.GetNumericID(_loadedIniData.IniTeamList[0].m_OrbID);
                _newTeam.dice_code = 300000 + _role.role_code / 100 % 10 * 1000 + 1;

                m_LocalData.m_OwnedTeam.Add(_newTeam);
            }

        // 3. sort the m_OwnedTeam
        // Note: sorting from { "0000061", "0000031", "0000051", "0000041", "0000021" } to { "0000021", "0000031", "0000041", "0000051", "0000061" }
        m_LocalData.m_OwnedTeam = m_LocalData.m_OwnedTeam.OrderByDescending(d => _loadedIniData.IniTeamList.Select(iniTeam => IDConverter.GetNumericID(iniTeam.m_CharacterIDAry[0])).Reverse().ToList().IndexOf(d.captain)).ToList();
    }
    //------------------------------------
    public void CheckUserPets()
    {
        // convert the user_pet list to dict, after that, no need to find multiple times
        Dictionary<int, UserPet> _userPetDict = Player.Instance.m_RemoteData.user_pet.ToDictionary(x => x.pet_code);

        foreach (team _team in Player.Instance.m_LocalData.m_OwnedTeam)
        {
            for (int i = 0; i < _team.pet_list.Count; i++)
            {
                UserPet _userPet = _userPetDict.ContainsKey(_team.pet_list[i].pet_code) ? _userPetDict[_team.pet_list[i].pet_code] : null;

                if (_userPet != null)
                {
                    _team.pet_list[i] = _userPet;
                }
                else
                {
                    // First: try to find pet from ini
                    m_IniData = (PlayerInitialData)Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
                    int _iniPetCode = IDConverter.GetNumericID(m_IniData.IniTeamList[0].m_CharacterIDAry[i + 1]);

                    UserPet _iniPet = _userPetDict.ContainsKey(_iniPetCode) ? _userPetDict[_iniPetCode] : null;
                    if (_iniPet == null) // Second: replace original pet with a common pet
                    {
                        int[] initCommPetList = { 200361, 200411, 200461, 200771 };

                        if (_team.pet_list.Any(x => x.pet_code == initCommPetList[i])) // this common pet already exist in the team, choose another one
                        {
                            for (int j = 0; j < 4; j++)
                                if (!_team.pet_list.Any(pet => pet.pet_code == initCommPetList[j]))
                                {
                                    _team.pet_list[i] = _userPetDict[initCommPetList[j]];
                                    break;
                                }
                        }
                        else
                        {
                            _team.pet_list[i] = _userPetDict[initCommPetList[i]];
                        }
                    }
                    else
                    {
                        _team.pet_list[i] = _iniPet;
                    }
                }
            }
        }
    }
    //------------------------------------
    public void CheckUserProps()
    {
        foreach (team _team in m_LocalData.m_OwnedTeam)
        {
            if (!Player.Instance.m_RemoteData.user_item.Exists(x => x.item_code == _team.bead_code)) //如果遠端無此珠子(已被賣出)
            {
                _team.bead_code = IDConverter.GetNumericID("O00002");  //O00002是萬用珠
            }
        }
    }
    //------------------------------------
    //確保目前上場隊伍存在
    public void CheckCurrentTeam()
    {
        team _currTeam = m_LocalData.m_OwnedTeam.Find(x => x.captain == m_LocalData.m_CurrentTeam.captain);

        if (_currTeam != null)
        {
            m_LocalData.m_CurrentTeam = _currTeam;
        }
        else
        {
            if (m_LocalData.m_OwnedTeam.Count > 0)
                m_LocalData.m_CurrentTeam = m_LocalData.m_OwnedTeam[0];
            else
                m_LocalData.m_CurrentTeam = null;
        }
    }
    #endregion
    #region 2. 存讀檔相關
    /// <summary>
    /// 玩家本機存讀檔
    /// </summary>
    public void SavePlayerLocalSaveData() //存檔
    {
        if (GameObject.Find("CheckMode")) return;

        string _path = Application.persistentDataPath + "/PlayerInfo" + (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data";

        try
        {
            BinaryFormatter _bf = new BinaryFormatter();
            FileStream _file = File.Create(_path);
            _bf.Serialize(_file, m_LocalData);
            _file.Close();
            DebugTool.Log("[Player]儲存本地檔案完畢: " + _path, this);
        }
        catch (System.Exception _e)
        {
            DebugTool.Log("[Player]儲存本地檔案錯誤 " + _path + _e, this);
        }
    }
    //------------------------
    /// <summary>
    /// 玩家本機存讀檔
    /// </summary>
    public void LoadPlayerLocalSaveData()
    {         
        if (GameObject.Find("CheckMode")) return;

        string _path = Application.persistentDataPath + "/PlayerInfo" + (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data";

        if (File.Exists(_path))
        {
            DebugTool.Log("[Player]找到存檔, 開始讀取: " + _path, this);
            BinaryFormatter _bf = new BinaryFormatter();
            FileStream _file = File.Open(_path, FileMode.Open);

            try
            {
                PlayerLocalSaveData _TData = (PlayerLocalSaveData)_bf.Deserialize(_file);
                m_LocalData = _TData;
            }
            catch
            {
                // 加這個防呆的原因在於後面新增了欄位，舊帳號會因無法Deserialize而開不起來
                DebugTool.Log("[Player]存檔毀損, 刪除存檔並使用初始資料 000000003.asset .", this);
                _file.Close();
                File.Delete(_path);

                m_IniData = (PlayerInitialData)Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
                m_LocalData = m_IniData.m_InitialLocalSaveData.DeepClone();
            }
            _file.Close();

            if (m_LocalData.m_OwnedTeam.Count > 0)
            {
                if (m_LocalData.m_OwnedTeam.IndexOf(m_LocalData.m_CurrentTeam) == -1)
                    m_LocalData.m_CurrentTeam = m_LocalData.m_OwnedTeam[0];
            }
            else
                DebugTool.Log("[Player]初始隊伍為空.", this);

            DebugTool.Log("[Player]讀取玩家存檔完畢.", this);
        }
        else
        {
            Debug.Log("[Player]找不到玩家存檔, 使用初始存檔 000000003.asset .", this);

            m_IniData = (PlayerInitialData)Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));

            //做一個深拷貝
            m_LocalData = m_IniData.m_InitialLocalSaveData.DeepClone();

            foreach (PlayerInitialData.PlayerIniTeam _iniTeam in m_IniData.IniTeamList)
            {
                team _team = new team();
                _team.captain = IDConverter.GetNumericID(_iniTeam.m_CharacterIDAry[0]);
                _team.pet_list.Add(new UserPet { pet_code = IDConverter.GetNumericID(_iniTeam.m_CharacterIDAry[1]) });
                _team.pet_list.Add(new UserPet { pet_code = IDConverter.GetNumericID(_iniTeam.m_CharacterIDAry[2]) });
                _team.pet_list.Add(new UserPet { pet_code = IDConverter.GetNumericID(_iniTeam.m_CharacterIDAry[3]) });
                _team.pet_list.Add(new UserPet { pet_code = IDConverter.GetNumericID(_iniTeam.m_CharacterIDAry[4]) });
                _team.item_code = string.IsNullOrEmpty(_iniTeam.m_ItemID) ? 0 : IDConverter.GetNumericID(_iniTeam.m_ItemID);
                _team.bead_code = IDConverter.GetNumericID(_iniTeam.m_OrbID);
                _team.dice_code = IDConverter.GetNumericID(_iniTeam.m_DiceID);
                m_LocalData.m_OwnedTeam.Add(_team);
            }

            if (m_LocalData.m_OwnedTeam.Count > 0)
            {
                if (m_LocalData.m_OwnedTeam.IndexOf(m_LocalData.m_CurrentTeam) == -1)
                    m_LocalData.m_CurrentTeam = m_LocalData.m_OwnedTeam[0];
            }
            else
            {
                DebugTool.Log("[Player]初始隊伍為空.", this);
            }

        DebugTool.Log("[Player]使用初始存檔: 000000003.asset .");
        }
    }
    //------------------------
    public void ResetPlayerLocalSaveData()
    {
        if (File.Exists(Application.persistentDataPath + "/PlayerInfo" + (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data"))
            File.Delete(Application.persistentDataPath + "/PlayerInfo" + (int)m_SocketNetManager.m_CurrentSelectServer + m_SocketNetManager.m_CurrentSelectID + ".data");

        LoadPlayerLocalSaveData();
    }
    #endregion
}
