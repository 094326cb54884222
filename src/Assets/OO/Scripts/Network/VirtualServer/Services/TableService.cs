using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Tables;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Services
{
    /// <summary>
    /// The tables the virtual server answers from: its response settings and the game's character table.
    /// </summary>
    public class TableService : MonoSingleton<TableService>
    {
        [SerializeField] private VirtualServerResponseSettings virtualServerResponseSettings;
        [SerializeField] private DataTable dataTable;

        public TableService Initial(
            VirtualServerResponseSettings _virtualServerResponseSettings,
            DataTable _dataTable,
            DataCenter _dataCenter
            )
        {
            virtualServerResponseSettings = _virtualServerResponseSettings;
            dataTable = _dataTable;

            return this;
        }

        public VirtualServerResponseSettings GetVirtualServerResponseSettings()
        {
            return virtualServerResponseSettings;
        }

        public Packet.product GetProductSetting(int _productSid)
        {
            // The listed products are searched before the package parts. A product_sid found in
            // neither gives null.
            return virtualServerResponseSettings.productListRes.product.Find(_product => _product.product_sid == _productSid)
                ?? virtualServerResponseSettings.belongProductList.product.Find(_product => _product.product_sid == _productSid);
        }

        /// <summary>
        /// The bonus stage's rewards are set by the stage data on the client, so the server names none.
        /// </summary>
        public List<Packet.UserReward> GetBonusStageRewards()
        {
            // A new empty list is built on each call.
            return new List<Packet.UserReward>();
        }

        /// <summary>
        /// Every pet in the character table: pet code to rarity.
        /// </summary>
        public Dictionary<int, int> GetPetRarities()
        {
            // Keys go through IDConverter, and only codes of the Pet kind are kept: 200015 is
            // kept, 100003 is not. ToDictionary throws if two keys convert to the same code.
            return dataTable.m_CharacterParamDic
                .Select(_param => new KeyValuePair<int, int>(IDConverter.GetNumericID(_param.Key), _param.Value.m_Rarity))
                .Where(_pet => _pet.Key / 100000 == (int)CodeType.Pet)
                .ToDictionary(_pet => _pet.Key, _pet => _pet.Value);
        }
    }
}
