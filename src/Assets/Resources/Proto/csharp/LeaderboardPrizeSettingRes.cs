/*
 * A protobuf-net reply carrying a status code at tag 1 and a repeated list of
 * LeaderboardPrizeSetting messages at tag 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"LeaderboardPrizeSettingRes")]
    public partial class LeaderboardPrizeSettingRes : IExtensible
    {
        public LeaderboardPrizeSettingRes() {}
        
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        /// <summary>
        /// During deserialization, each entry is decoded and appended here in wire order. The list
        /// starts empty and is never replaced, so callers can hold a reference to it. When it has
        /// no items, tag 2 does not appear in the output.
        /// </summary>
        private readonly List<LeaderboardPrizeSetting> _leaderboard_prize_setting = new List<LeaderboardPrizeSetting>();
        [ProtoMember(2, Name=@"leaderboard_prize_setting")]
        public List<LeaderboardPrizeSetting> leaderboard_prize_setting
        {
            get { return _leaderboard_prize_setting; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
