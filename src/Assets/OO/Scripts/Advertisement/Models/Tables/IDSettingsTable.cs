/*
 * Asset listing ad settings, where each entry pairs one UsageFlow with the RuntimePlatform it
 * applies to.
 */
using System;
using System.Collections.Generic;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using UnityEngine;

namespace Assets.OO.Scripts.Advertisement.Models.Tables
{
    public class IDSettingsTable : ScriptableObject
    {
        [Serializable]
        public class Setting
        {
            public UsageFlow usageFlow;
            public RuntimePlatform platform;
        }

        public List<Setting> settings = new List<Setting>();
    }
}
