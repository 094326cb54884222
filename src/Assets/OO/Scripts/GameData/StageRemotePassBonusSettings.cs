/*
 * Serializable list that pairs each stage name with a remotePassBonus StageBonus value.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.OO.Scripts.GameData
{
    [System.Serializable]
    public class StageRemotePassBonusSettings
    {
        [System.Serializable]
        public class Setting
        {
            public string stageName;
            public StageBonus remotePassBonus;
        }
        
        public List<Setting> settings = new List<Setting>();
    }
}
