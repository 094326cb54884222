/*
 * Keeps client-side game data in a Unity singleton: ranking, mail, farm-tree and purchase records,
 * plus a serializable Data bundle written with BinaryFormatter to a file per selected server. On
 * login, Initial loads that file and rebuilds the farm-tree state from the player's remote farming
 * data. Farm unlock and mission-list responses arrive through packet events subscribed in
 * OnEnable. A store purchase is stored in Data and saved before the server is asked to verify it.
 * The request is retried on a timer and the stored purchase is cleared once answered or after the
 * retry limit. Items, currency and map stages are fetched in pages of 100, and each reply requests
 * the next page until a final status arrives.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;
using Packet;

public class DataCenter : MonoSingleton<DataCenter>
{
	[Serializable]
	public class RankingData
	{
		public string Name;
		public int Score;
		public int Rank;
		public string SNSID;
		public string Country;
		public int place;
	}
	[Serializable]
	public class MailData
	{
		public long m_MailID;
		public int m_MailType;
		public string m_SenderSNSID;
		public string m_ReciverSNSID;
		public string m_Content;
		public int m_AttachmentType;
		public int m_AttachmentID;
		public int m_AttachmentAmount;
		public int m_MailStatus;
		public System.DateTime m_SendTime;
	}
	[Serializable]
	public class FriendData
	{
		public string m_SNSID;
		public string m_Name;
		public Packet.UserFriend m_BindOZServerData;
		/// <summary>
		/// Returns true when the game-server calendar date (UTC minus 8 hours) is at least one day
		/// after the stored gift date. A gift_date below 1 is first overwritten in the bound server
		/// data with local time minus 10 days, as a yyyyMMddHHmmss number, so a friend never gifted
		/// counts as sendable. A value that fails to parse becomes DateTime.MaxValue, which makes
		/// the difference negative and the result false. Only the date parts are compared, so a
		/// gift sent late in the day allows sending again after midnight.
		/// </summary>
		public bool IsSendAvable()
		{
			if (m_BindOZServerData.gift_date < 1L)
			{
				var temp = DateTime.Now;
				temp = temp.AddDays (-10);
				temp = new DateTime(temp.Ticks);
				string time = temp.ToString("yyyyMMddHHmmss");
				var giftTime = Convert.ToInt64(time);
				m_BindOZServerData.gift_date = giftTime;
			}

			var giftDate = DateTime.MaxValue;
			if (!DateTime.TryParseExact(m_BindOZServerData.gift_date.ToString(), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out giftDate))
				giftDate = DateTime.MaxValue;
			giftDate = DateTime.SpecifyKind(giftDate, DateTimeKind.Utc);
			var gameServerTime = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
			gameServerTime = gameServerTime.AddHours(-8d);

			return (gameServerTime.Date - giftDate.Date).TotalDays > 0;
		}
		public Dictionary<string, int> m_ArrivalStageDic = new Dictionary<string, int>();
		public Dictionary<string, int> m_StageScoreDic = new Dictionary<string, int>();
	}
	[Serializable]
	public class InvitableFriendData
	{
		public string m_InviteToken;
		public string m_Name;
		public string m_ImageURL;
	}
	// product.product_type: the shop tab of a product
	public enum dsProductType
	{
		pdtCash = 1,
		pdtEmerald = 2,
		pdtDice = 3,
		pdtItem = 4,
		pdHot = 5,
		pdtOrb = 6,
		pdtMember = 7
	}
	[Serializable]
	public class ProductData
	{
		public product m_MainProduct;
		public List<product> m_BelongProduct = new List<product>();

		/// <summary>
		/// start_date is read as milliseconds since the Unix epoch. Multiplying by 10000 converts
		/// milliseconds to 100-nanosecond ticks, which are added to the epoch's ticks. The result
		/// is then shifted back 8 hours, the same offset this file applies to other server dates.
		/// </summary>
		public DateTime StartDate {
			get {
				var productStartDateTimeSpan = m_MainProduct.start_date * 10000 + new System.DateTime (1970, 1, 1).Ticks;
				var productStartDate = new DateTime(productStartDateTimeSpan);
				return productStartDate.AddHours (-8d);
			}
		}

		/// <summary>
		/// Built like StartDate, but from end_date.
		/// </summary>
		public DateTime EndDate {
			get {
				var productStartDateTimeSpan = m_MainProduct.end_date * 10000 + new System.DateTime (1970, 1, 1).Ticks;
				var productStartDate = new DateTime(productStartDateTimeSpan);
				return productStartDate.AddHours (-8d);
			}
		}
	}
	[Serializable]
	public class FarmTreeData
	{
		/// <summary>
		/// A tree with no schedule keeps plantDate and targetDate at DateTime.MaxValue.
		/// </summary>
		[Serializable]
		public class TreeData
		{
			public string petID; //目前在生長樹上的寵物ID
			/// <summary>
			/// Fraction of the growth period already elapsed: 1 minus remaining seconds over total
			/// seconds. Example: plantDate at t, targetDate at t+100s; 25 seconds later the
			/// remaining time is 75s, giving 1 - 75/100 = 0.25. It exceeds 1 once targetDate has
			/// passed.
			/// </summary>
			public float timeRatio
			{
				get
				{
					return (float)(1.0 - (targetDate - DateTime.UtcNow).TotalSeconds / (targetDate - plantDate).TotalSeconds);
				}
			}
			/// <summary>
			/// Seconds left until targetDate, negative once it has passed.
			/// </summary>
			public float timeSpan
			{
				get
				{
					return (float)(targetDate - DateTime.UtcNow).TotalSeconds;
				}
			}
			public string seedID;//種子ID
			public DateTime plantDate = DateTime.MaxValue;
			public DateTime targetDate = DateTime.MaxValue;
			public UICoinTree.TreeType treeType;
		}

		/// <summary>
		/// UpdateTreeData ignores any tree missing from this list, so a tree must be unlocked
		/// before its data can be stored.
		/// </summary>
		List<UICoinTree.TreeID> _unlockedTreeID = new List<UICoinTree.TreeID>();//解鎖的樹木Id
		Dictionary<UICoinTree.TreeID, TreeData> _treeDataDict = new Dictionary<UICoinTree.TreeID, TreeData>();

		/// <summary>
		/// Only status_code 1 changes anything. The tree is unlocked before UpdateTreeData, which
		/// would otherwise return early. target_date is a yyyyMMddHHmmss number shifted back 8
		/// hours; if it does not parse, the tree gets DateTime.MaxValue and never finishes. Passing
		/// TreeType.none keeps the tree's existing type.
		/// </summary>
		public void UpdateTree(Packet.FarmingFieldUnlockResponses res)
		{
			if (res.status_code != 1)
				return;

			var treeID = (UICoinTree.TreeID)res.tree_number;
			UnlockTree(treeID);

			var timeSpan = System.DateTime.MaxValue;
			if (System.DateTime.TryParseExact(res.target_date.ToString(), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out timeSpan))
				UpdateTreeData(treeID, timeSpan.AddHours(-8d), UICoinTree.TreeType.none);
			else
				UpdateTreeData(treeID, System.DateTime.MaxValue, UICoinTree.TreeType.none);
		}

		/// <summary>
		/// Discards all unlocked IDs and tree data, then rebuilds both from the player's remote
		/// farming_data by walking every TreeID enum value. This replaces any farm state just
		/// loaded from the save file.
		/// </summary>
		public void UpdateAllTree()
		{
			var farmingData = MonoSingleton<Player>.Instance.m_RemoteData.farming_data;

			unlockedTreeID.Clear();
			_treeDataDict.Clear();
			foreach (UICoinTree.TreeID t in Enum.GetValues(typeof(UICoinTree.TreeID)))
			{
				var targetDate = DateTime.MaxValue;
				var targetDateTimeSpan = long.MaxValue;
				var treeType = UICoinTree.TreeType.none;

				switch (t)
				{
				// Trees one and two unlock only when their fruit status is not none and is no
				// greater than field_status. Example: field_status 2 with fruit status 1 unlocks;
				// with fruit status 3 it does not.
				case UICoinTree.TreeID.one:
					targetDateTimeSpan = farmingData.one_end_date;
					targetDate = new DateTime (targetDateTimeSpan);
					treeType = (UICoinTree.TreeType)farmingData.one_fruit_status;
					if (farmingData.field_status >= (int)treeType && treeType != UICoinTree.TreeType.none)
						UnlockTree (t);
					break;
				case UICoinTree.TreeID.two:
					targetDateTimeSpan = farmingData.two_end_date;
					targetDate = new DateTime (targetDateTimeSpan);
					treeType =  (UICoinTree.TreeType)farmingData.two_fruit_status;
					if (farmingData.field_status >= (int)treeType && treeType != UICoinTree.TreeType.none)
						UnlockTree (t);
					break;
				// Tree three is not added to the unlocked list here. Since that list was just
				// cleared, its UpdateTreeData call below returns without storing anything.
				case UICoinTree.TreeID.three:
					targetDateTimeSpan = farmingData.three_end_date;
					treeType =  (UICoinTree.TreeType)farmingData.three_fruit_status;
					break;
				}

				// The parse overwrites the targetDate set in the switch. A TreeID outside the
				// three cases keeps long.MaxValue, whose 19 digits cannot match the 14-digit
				// pattern, so that tree gets DateTime.MaxValue.
				if (System.DateTime.TryParseExact(targetDateTimeSpan.ToString(), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out targetDate)) {
					UpdateTreeData(t, targetDate.AddHours(-8d), treeType);
				}
				else {
					UpdateTreeData(t, System.DateTime.MaxValue, treeType);
				}
			}
		}

		public List<UICoinTree.TreeID> unlockedTreeID
		{
			get { return _unlockedTreeID; }
		}

		/// <summary>
		/// Linear scan over all stored trees for a matching pet ID.
		/// </summary>
		public bool PetIsWorking(string petID)
		{
			foreach(var item in _treeDataDict) {
				if (item.Value.petID == petID)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null rather than throwing for a tree with no stored data.
		/// </summary>
		public TreeData this[UICoinTree.TreeID idx]
		{
			get
			{
				if (!_treeDataDict.ContainsKey(idx))
					return null;
				return _treeDataDict[idx];
			}
		}

		/// <summary>
		/// plantDate is reset to the current UTC time on every call, so timeRatio measures progress
		/// from the latest update, not from the first planting. A treeType of none leaves the
		/// previously stored type unchanged.
		/// </summary>
		public void UpdateTreeData(UICoinTree.TreeID idx, DateTime targetDate, UICoinTree.TreeType treeType = UICoinTree.TreeType.none)
		{
			if (!unlockedTreeID.Contains(idx))
				return;

			TreeData data = null;
			_treeDataDict.TryGetValue(idx, out data);
			if (data == null)
			{
				data = new TreeData();
				_treeDataDict.Add(idx, data);
			}
			data.plantDate = DateTime.UtcNow;
			data.targetDate = targetDate;
			if(treeType != UICoinTree.TreeType.none)
				data.treeType = treeType;
		}

		public void UnlockTree(UICoinTree.TreeID idx)
		{
			if (unlockedTreeID.Contains(idx))
				return;

			unlockedTreeID.Add(idx);
		}

		/// <summary>
		/// Drops only the stored TreeData. The tree stays unlocked, so the next UpdateTreeData
		/// creates fresh data for it.
		/// </summary>
		public void RemoveSaveData(UICoinTree.TreeID idx)
		{
			if (_treeDataDict.ContainsKey(idx))
				_treeDataDict.Remove(idx);
		}
	}
	[Serializable]
	public class SingleStageData
	{
		public DateTime OpenTime = DateTime.MinValue;
		public DateTime FinishTime = DateTime.MinValue;
		public string WorldID = "";
	}
	[Serializable]
	public class CashTransactionData
	{
		public product Product = null;
		public string Signature;
		public string OriginalJson;
		public string Currency = "";
		public float Price = 0.0f;
	}

	/// <summary>
	/// Returns midnight of the next given weekday, never the same day. Example: from a Wednesday
	/// (3) asking for Monday (1), target becomes 1+7=8 and 8-3 = 5 days are added. From a Monday,
	/// target equals start, so 7 days are added.
	/// </summary>
	private static DateTime getNextWeekDay(DateTime from, DayOfWeek dayOfWeek) {
		int start = (int)from.DayOfWeek;
		int target = (int)dayOfWeek;
		if (target <= start)
			target += 7;

		from = new DateTime(from.Year, from.Month, from.Day, 0, 0, 0);
		return from.AddDays(target - start);
	}

	/// <summary>
	/// Serialized and deserialized as one object by SaveDataToMobile and LoadDataFromMobile.
	/// BinaryFormatter does not run field initializers when deserializing, so loaded values such as
	/// m_NextRankingUpdateTime keep what was saved.
	/// </summary>
	[Serializable]
	public class Data
	{
		public int m_WateringCount = 0;

		public DateTime m_NextRankingUpdateTime = getNextWeekDay(DateTime.Now, DayOfWeek.Monday);

		//玩家的排名資訊
		public RankingData m_PlayerRank = new RankingData();

		//範圍內的周榜的索引,依名次排序
		public List<int> rangedWorldCycleRankUIIndexPlaceMapping = new List<int> ();
		//範圍內的周榜
		public Dictionary<long, RankingData> m_rangedWorldIntegralRankingList = new Dictionary<long, RankingData>();
		//範圍內的周榜的玩家的排除玩家地後的索引,依名次排序
		public List<int> mineWorldCycleRankUIIndexPlaceMapping = new List<int> ();
		//自身周榜資訊
		public Dictionary<long, RankingData> m_mineWorldIntegralRanking = new Dictionary<long, RankingData>();
		//自身周榜在排行中的位置，若為-1表示目前不在清單中，需個別顯示
		public int mineIndexOfWorldIntegral = -1;
		////////////////////////////////////////////////
		//範圍內的總分榜的索引,依名次排序
		public List<int> rangedWorldIntegralRankUIIndexPlaceMapping = new List<int> ();
		//範圍內的總分榜
		public Dictionary<long, RankingData> m_rangedWorldCycleRankingList = new Dictionary<long, RankingData>();
		//範圍內的總分榜的玩家排除玩家的索引
		public List<int> mineWorldIntegralRankUIIndexPlaceMapping = new List<int> ();
		//自身總分榜資訊
		public Dictionary<long, RankingData> m_mineWorldCycleRanking = new Dictionary<long, RankingData>();
		//自身總分榜在排行中的位置，若為-1表示目前不在清單中，需個別顯示
		public int mineIndexOfWorldCycle = -1;
		////////////////////////////////////////////////
		//範圍內的總分榜的索引,依名次排序
		public List<int> rangedFriendRankUIIndexPlaceMapping = new List<int> ();
		//範圍內的總分榜
		public Dictionary<long, RankingData> m_rangedFriendRankingList = new Dictionary<long, RankingData>();
		//範圍內的好友榜排除自己索引
		public List<int> mineFriendRankUIIndexPlaceMapping = new List<int> ();
		//自身好友榜資訊
		public Dictionary<long, RankingData> m_mineFriendRanking = new Dictionary<long, RankingData>();
		//自身好友榜在排行中的位置，若為-1表示目前不在清單中，需個別顯示
		public int mineIndexOfFriend = -1;
		//排行榜獎勵
		public List<LeaderboardPrize> leaderboardPrizes = new List<LeaderboardPrize>();

		public List<Packet.message> m_MailDataList = new List<Packet.message>();

		public FarmTreeData m_FarmData = new FarmTreeData();
		public CashTransactionData m_TransactionData = new CashTransactionData();
		public List<int> newCharacterIDList = new List<int> ();//未觀看的新角色id
	}

	private string fileName;
	public Packet.TakeFriendClaimRewardResponses TakeFriendClaimRewardResponsesCache;
	public List<Packet.GashaponRes> lastGachaResultList;

	public int m_LocalShopVersion = -1;
	public int m_ServerShopVersion = -1;
    public int m_CheckPurchaseCount = 0;
    private bool m_isInSendPurchaseProduct = false;
	public List<ProductData> m_ProductList = new List<ProductData>();
    public List<FriendData> m_FriendDataList = new List<FriendData>();
    public List<Packet.room> m_GameInfoDataList = new List<Packet.room>();
    public List<Packet.GashaponMachine> m_GachaDataList = new List<Packet.GashaponMachine>();
    public List<Packet.TariffUnit> m_RankDataList = new List<Packet.TariffUnit>();
	public List<Packet.mission> m_MissionList = new List<Packet.mission>();
	public event System.Action<List<Packet.mission>> refreshMissionListEvent;
	public List<Packet.UserReward> m_BonusStageRewardList = new List<Packet.UserReward>();

    public SingleStageData m_SingleStageData = new SingleStageData();

    /// <summary>
    /// LoadDataFromMobile replaces this object wholesale. A reference to m_Data or its members
    /// taken before loading still points to the old instance.
    /// </summary>
    private Data m_DataCache = new Data();
    public Data m_Data
    {
        get { return m_DataCache; }
    }   

    public bool m_isSyncComplete = true;

	/// <summary>
	/// The save file name combines the persistent data path, the selected server (as an int) and
	/// the selected ID, giving each server and ID its own file. It reads SocketNetManager, so that
	/// singleton must already exist when this component wakes.
	/// </summary>
	void Awake () 
	{
        fileName = Application.persistentDataPath + "/DataCenter" + 
			(int)MonoSingleton<SocketNetManager>.Instance.m_CurrentSelectServer + 
			MonoSingleton<SocketNetManager>.Instance.m_CurrentSelectID + ".data";
	}

    void Start()
    {
    }

    /// <summary>
    /// Removing Initial before adding it keeps it registered only once across repeated enable
    /// cycles.
    /// </summary>
    void OnEnable()
    {
        //重載後不再初始化連線起點伺服器的流程 改在這連
        if (GameInitializer.Instance != null)
        {
		GameInitializer.Instance.eventLogin -= Initial;
		GameInitializer.Instance.eventLogin += Initial;
        }

		MissionListRes.resultEvent += RefreshMissionData;
		Packet.FarmingFieldUnlockResponses.resultEvent += OnFarmingFieldUnlock;
    }

	void OnDisable()
	{
		MissionListRes.resultEvent -= RefreshMissionData;
		Packet.FarmingFieldUnlockResponses.resultEvent -= OnFarmingFieldUnlock;
	}

	private void OnFarmingFieldUnlock(Packet.FarmingFieldUnlockResponses res)
	{
		m_Data.m_FarmData.UpdateTree(res);
	}

	/// <summary>
	/// Unity calls this on both pause and resume, so the data is saved each time.
	/// </summary>
	void OnApplicationPause()
	{
		SaveDataToMobile();
	}

	/// <summary>
	/// Loading must come first. UpdateAllTree then replaces the loaded farm data with state rebuilt
	/// from the player's remote data. In the reverse order, the saved farm data would overwrite the
	/// rebuilt state.
	/// </summary>
	public void Initial()
	{
		LoadDataFromMobile();

		m_Data.m_FarmData.UpdateAllTree();
	}

	/// <summary>
	/// Ignores null or failed responses. Otherwise it replaces the mission list with the response's
	/// list and notifies listeners.
	/// </summary>
	void RefreshMissionData(Packet.MissionListRes res)
	{
		if (res == null || res.status_code != 1)
			return;
		
		m_MissionList = res.mission;
		if (refreshMissionListEvent != null)
			refreshMissionListEvent(m_MissionList);
	}

	/// <summary>
	/// If no file exists, the current data is kept. If deserialization throws, only a warning is
	/// logged and m_DataCache is left unchanged. The stream is closed in either case.
	/// </summary>
	public void LoadDataFromMobile()
    {
		var path = fileName;
        if (File.Exists(path))
        {
            BinaryFormatter bf = new BinaryFormatter();
            Stream stream = File.OpenRead(path);
			try
			{
				m_DataCache = (Data)bf.Deserialize(stream);
			}
			catch (Exception e)
			{
				Debug.LogWarning(e.Message);
			}
			finally
			{
				stream.Close();
			}
        }
    }

    /// <summary>
    /// The store's receipt is written to disk before the server verifies it, so a pending purchase
    /// survives a restart and can be resent by IsBuyFlowOK.
    /// </summary>
    public void SavePurchasedEmeraldResult(product _Product, string _Signature, string _Json, string _Currency, float _Price)
    {
        m_Data.m_TransactionData.Product = _Product;
        m_Data.m_TransactionData.Signature = _Signature;
        m_Data.m_TransactionData.OriginalJson = _Json;
        m_Data.m_TransactionData.Currency = _Currency;
        m_Data.m_TransactionData.Price = _Price;
        SaveDataToMobile();
    }

    /// <summary>
    /// Returns true only when no purchase is pending. If one is stored, it resends that purchase
    /// for verification and returns false; CheckPurchaseProductReaction then clears it.
    /// </summary>
    public bool IsBuyFlowOK()
    {
        if (m_Data.m_TransactionData.Product != null)
        {
            SocketNetManager.Instance.RequestPurchaseProduct(m_Data.m_TransactionData.Product.product_sid,
                                                            m_Data.m_TransactionData.Signature,
                                                            m_Data.m_TransactionData.OriginalJson,
                                                            CheckPurchaseProductReaction);
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// Resyncs items and currency only on status 1. The stored purchase is cleared whatever the
    /// status.
    /// </summary>
    public void CheckPurchaseProductReaction(ProductPurchaseRes purchase)
    {
        if (purchase.status_code == 1)
        {
            SyncPlayerData(0);
        }
        ClearBuyResult();
    }

    //向SDK取得購買結果
    public void SendPurchaseProductResult()
    {
        m_isInSendPurchaseProduct = true;

        if (IsInvoking("PurchaseProductTimeoutAction"))
            CancelInvoke("PurchaseProductTimeoutAction");

        Invoke("PurchaseProductTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);

        if (m_Data.m_TransactionData.Product != null)
        {
            SocketNetManager.Instance.RequestPurchaseProduct(m_Data.m_TransactionData.Product.product_sid,
	                                                        m_Data.m_TransactionData.Signature,
                                                            m_Data.m_TransactionData.OriginalJson,
                                                            RequestPurchaseProductReaction);
        }
    }

    /// <summary>
    /// Each timeout increments the counter and, below the limit, schedules another attempt one
    /// second later. On the fourth timeout the loading UI is closed, a failure message is shown,
    /// the counter and flag are reset and the stored purchase is cleared.
    /// </summary>
    private void PurchaseProductTimeoutAction()
    {
        m_CheckPurchaseCount++;

        if (m_CheckPurchaseCount >= 4)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            MonoSingleton<UIManager>.Instance.m_UILoading.CloseCoverMask();

            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("PurchaseFail"), false, null, null, PurchaseFinish);
            m_CheckPurchaseCount = 0;
            m_isInSendPurchaseProduct = false;
            ClearBuyResult();
            return;
        }
        else
        {
            Invoke("SendPurchaseProductResult", 1);
        }
    }

    //收到購買結果後，向Server驗證
    public void RequestPurchaseProductReaction(ProductPurchaseRes purchase)
    {
        if (IsInvoking("PurchaseProductTimeoutAction"))
            CancelInvoke("PurchaseProductTimeoutAction");

        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.CloseCoverMask();

        m_CheckPurchaseCount = 0;
        m_isInSendPurchaseProduct = false;
        if (purchase.status_code == 1)
        {
            string _Content = LanguageParser.GetText("PurchaseSuccess") + m_Data.m_TransactionData.Product.item_amount.ToString();
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(_Content, false, null, null, PurchaseFinish);
            SyncPlayerData(0);
        }
        else if (purchase.status_code == -45)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("PurchaseFail"), false, null, null, PurchaseFinish);
        }
        ClearBuyResult();
    }

    private void PurchaseFinish()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
    }


	/// <summary>
	/// Requests items in pages of 100. A _Start of 0 asks for indices 0 to 99. m_isSyncComplete
	/// becomes true again only when the reply chain ends with status 1 or 4.
	/// </summary>
	public void SyncPlayerData(int _Start)
	{
        m_isSyncComplete = false;
        SocketNetManager.Instance.RequestPlayerPropData(100, _Start, _Start + 100 - 1, SyncPlayerDataReaction);
	}

	/// <summary>
	/// Each received item replaces any existing entry with the same item_code. Status 2 means more
	/// pages follow, so the next request starts after the reply's end index. Status 1 or 4 ends the
	/// chain, copying gold and emerald totals and updating the shop labels if the lobby exists.
	/// </summary>
	private void SyncPlayerDataReaction(Packet.ReplyUserItemData _RespData)
	{
		foreach(Packet.UserItem _ItemData in _RespData.user_item)
		{
			MonoSingleton<Player>.Instance.m_RemoteData.user_item.RemoveAll(x => x.item_code == _ItemData.item_code);
			MonoSingleton<Player>.Instance.m_RemoteData.user_item.Add(_ItemData);
		}

		if (_RespData.header_base.status_code == 2)
		{
			SyncPlayerData(_RespData.header_base.end + 1);
		}
		else if (_RespData.header_base.status_code == 4 || _RespData.header_base.status_code == 1)
		{
			MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold = _RespData.attribute_data.account_gold;
			MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald = _RespData.attribute_data.account_emerald;
			MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald = _RespData.attribute_data.official_emerald;

			if (MonoSingleton<UIManager>.Instance.m_UILobby)
			{
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.m_EmeraldTextComponent.text = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();
			}
            m_isSyncComplete = true;
		}
	}

	/// <summary>
	/// Same paging scheme as SyncPlayerData, but for map stages, and it does not touch
	/// m_isSyncComplete.
	/// </summary>
	public void SyncPlayerMapData(int _Start)
	{
        int _End = _Start + 100 - 1;
        SocketNetManager.Instance.RequestPlayerMapData(100, _Start, _End, SyncPlayerMapDataReaction);
	}

	/// <summary>
	/// Stages are replaced by map_id. Status 2 requests the next page; status 1 or 4 copies
	/// currency totals and refreshes the shop labels when the lobby exists.
	/// </summary>
	private void SyncPlayerMapDataReaction(Packet.ReplyUserMapStageData _RespData)
	{
		foreach(Packet.MapStage _MapData in _RespData.map_stage)
		{
			MonoSingleton<Player>.Instance.m_RemoteData.map_stage.RemoveAll(x => x.map_id == _MapData.map_id);
			MonoSingleton<Player>.Instance.m_RemoteData.map_stage.Add(_MapData);
		}

		if (_RespData.header_base.status_code == 2)
		{
			SyncPlayerMapData(_RespData.header_base.end + 1);
		}
		else if (_RespData.header_base.status_code == 4 || _RespData.header_base.status_code == 1)
		{
			MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold = _RespData.attribute_data.account_gold;
			MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald = _RespData.attribute_data.account_emerald;
			MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald = _RespData.attribute_data.official_emerald;

			if (MonoSingleton<UIManager>.Instance.m_UILobby)
			{
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.m_EmeraldTextComponent.text = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();
			}
		}
	}

    void getDataAction()
    {
    }

	/// <summary>
	/// Resets the stored purchase to its empty state and writes it to disk, so IsBuyFlowOK reports
	/// no pending purchase, even after a restart.
	/// </summary>
	public void ClearBuyResult()
	{
		m_Data.m_TransactionData.Product = null;
		m_Data.m_TransactionData.Signature = "";
		m_Data.m_TransactionData.OriginalJson = "";
		m_Data.m_TransactionData.Currency = "";
		m_Data.m_TransactionData.Price = 0f;
		SaveDataToMobile();
	}

    /// <summary>
    /// File.Create overwrites any existing save. The whole Data object is written on every call.
    /// </summary>
    public void SaveDataToMobile()
    {
        BinaryFormatter bf = new BinaryFormatter();
		Stream stream = File.Create(fileName);
        bf.Serialize(stream, m_Data);
        stream.Close();
    }

    /// <summary>
    /// A missing key throws inside the dictionary lookup; the exception is swallowed and null is
    /// returned.
    /// </summary>
    public CharacterParameter GetCharacterParam(string _CharacterID)
    {
        CharacterParameter _CharacterParam = null;
        try
        {
            _CharacterParam = MonoSingleton<DataTable>.Instance.m_CharacterParamDic[_CharacterID];
        }
        catch (System.Exception _Ex) { }

        return _CharacterParam;
    }

    /// <summary>
    /// Converts the numeric ID with IDConverter, then returns the matching parameters or null when
    /// the key is absent.
    /// </summary>
    public CharacterParameter GetCharacterParam(int _CharacterNumID)
    {
        string _StringID = IDConverter.GetStringID(_CharacterNumID);
        if (MonoSingleton<DataTable>.Instance.m_CharacterParamDic.ContainsKey(_StringID))
            return MonoSingleton<DataTable>.Instance.m_CharacterParamDic[_StringID];
        return null;
    }
}
