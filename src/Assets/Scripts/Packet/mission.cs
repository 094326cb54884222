/*
 * Describes one mission: its id, code and type, a required count and a reached count, a nested
 * reward, a parent mission id, and two optional fields for termination time and sequence. The
 * seven required fields are always written. The two optional fields are skipped when they equal
 * zero and read back as zero when absent, because their DefaultValue matches each field's initial
 * value. Data fields carry SerializeField for Unity.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"mission")]
    public class mission : IExtensible
    {
        [UnityEngine.SerializeField]
        private int _mission_id;
        [ProtoMember(1, IsRequired = true, Name = @"mission_id", DataFormat = DataFormat.TwosComplement)]
        public int mission_id
        {
            get { return _mission_id; }
            set { _mission_id = value; }
        }

        /// <summary>
        /// mission_code is a required string and is written as length-prefixed UTF-8 under tag 2.
        /// </summary>
        [UnityEngine.SerializeField]
        private string _mission_code;
        [ProtoMember(2, IsRequired = true, Name = @"mission_code", DataFormat = DataFormat.Default)]
        public string mission_code
        {
            get { return _mission_code; }
            set { _mission_code = value; }
        }

        [UnityEngine.SerializeField]
        private int _mission_type;
        [ProtoMember(3, IsRequired = true, Name = @"mission_type", DataFormat = DataFormat.TwosComplement)]
        public int mission_type
        {
            get { return _mission_type; }
            set { _mission_type = value; }
        }

        /// <summary>
        /// mission_times and reach_times are separate required ints. Both are written on every
        /// message, so a zero reached count is still sent explicitly.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _mission_times;
        [ProtoMember(4, IsRequired = true, Name = @"mission_times", DataFormat = DataFormat.TwosComplement)]
        public int mission_times
        {
            get { return _mission_times; }
            set { _mission_times = value; }
        }

        [UnityEngine.SerializeField]
        private int _reach_times;
        [ProtoMember(5, IsRequired = true, Name = @"reach_times", DataFormat = DataFormat.TwosComplement)]
        public int reach_times
        {
            get { return _reach_times; }
            set { _reach_times = value; }
        }

        /// <summary>
        /// This is a nested UserReward, the same type MapStage keeps in its reward list. It is
        /// written as a length-prefixed sub-message and stays null when tag 6 is absent on decode.
        /// </summary>
        [UnityEngine.SerializeField]
        private UserReward _mission_reward;
        [ProtoMember(6, IsRequired = true, Name = @"mission_reward", DataFormat = DataFormat.Default)]
        public UserReward mission_reward
        {
            get { return _mission_reward; }
            set { _mission_reward = value; }
        }

        /// <summary>
        /// parent_mission is a plain int; nothing in this type links it to another mission object.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _parent_mission;
        [ProtoMember(7, IsRequired = true, Name = @"parent_mission", DataFormat = DataFormat.TwosComplement)]
        public int parent_mission
        {
            get { return _parent_mission; }
            set { _parent_mission = value; }
        }

        /// <summary>
        /// This field is optional with a default of 0, so a value of 0 costs no bytes. A value of
        /// 1000, for example, costs one tag byte plus two varint bytes.
        /// </summary>
        [UnityEngine.SerializeField]
        private long _termination_time;
        [ProtoMember(8, IsRequired = false, Name = @"termination_time", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long termination_time
        {
            get { return _termination_time; }
            set { _termination_time = value; }
        }

        /// <summary>
        /// Follows the same optional rule as termination_time under tag 9. It is an int here,
        /// whereas product declares its sequence as required.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _sequence;
        [ProtoMember(9, IsRequired = false, Name = @"sequence", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        /// <summary>
        /// Holds unknown tags from decoding. It carries no SerializeField, so Unity does not save
        /// it.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
