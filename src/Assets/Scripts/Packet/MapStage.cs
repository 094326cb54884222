/*
 * Holds one stage record for an account and a map, both as a protobuf message and as a
 * Unity-serializable object, since every data field carries SerializeField. The private fields
 * hold the state, and the tagged properties expose that state to protobuf-net. On the wire only
 * the tag numbers identify fields; the Name values are not written. The six scalars are required
 * and always written, even when zero, while the reward list is a repeated embedded message.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MapStage")]
    public class MapStage : IExtensible
    {
        [SerializeField]
        private string _ComposeKey;

        [SerializeField]
        private int _account_sid;

        [SerializeField]
        private int _map_id;

        [SerializeField]
        private int _map_score;

        /// <summary>
        /// The list is created here and has no setter, so protobuf-net appends decoded rewards to
        /// this same list and it is never null; an empty list writes no bytes for tag 7.
        /// </summary>
        [SerializeField]
        private List<UserReward> _user_reward = new List<UserReward>();

        [SerializeField]
        private int _reward_status;

        [SerializeField]
        private long _create_date;

        [ProtoMember(1, IsRequired = true, Name = @"ComposeKey", DataFormat = DataFormat.Default)]
        public string ComposeKey
        {
            get { return _ComposeKey; }
            set { _ComposeKey = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"account_sid", DataFormat = DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"map_id", DataFormat = DataFormat.TwosComplement)]
        public int map_id
        {
            get { return _map_id; }
            set { _map_id = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"map_score", DataFormat = DataFormat.TwosComplement)]
        public int map_score
        {
            get { return _map_score; }
            set { _map_score = value; }
        }

        /// <summary>
        /// This property is declared between tags 4 and 5 but numbered 7. protobuf-net orders
        /// fields by tag, so the wire order is 1 to 7 wherever this sits in the source.
        /// </summary>
        [ProtoMember(7, Name = @"user_reward", DataFormat = DataFormat.Default)]
        public List<UserReward> user_reward
        {
            get { return _user_reward; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"reward_status", DataFormat = DataFormat.TwosComplement)]
        public int reward_status
        {
            get { return _reward_status; }
            set { _reward_status = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"create_date", DataFormat = DataFormat.TwosComplement)]
        public long create_date
        {
            get { return _create_date; }
            set { _create_date = value; }
        }

        [SerializeField]
        private IExtension extensionObject;

        /// <summary>
        /// Stores any fields with unknown tags found while decoding and writes them back on
        /// re-serialization; when createIfMissing is false and nothing was stored, it returns null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
