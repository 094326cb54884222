/*
 * A protobuf-net message that pairs a required 64-bit room_id at tag 1 with a required skillData
 * sub-message at tag 2.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"LaunchSkill")]
    public partial class LaunchSkill : IExtensible
    {
        public LaunchSkill() {}
        
        private long _room_id;
        [ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        /// <summary>
        /// Serialized as a length-delimited nested message under tag 2: key byte 0x12, then the
        /// byte length of the encoded skillData.
        /// </summary>
        private skillData _skill_data;
        [ProtoMember(2, IsRequired = true, Name=@"skill_data", DataFormat = DataFormat.Default)]
        public skillData skill_data
        {
            get { return _skill_data; }
            set { _skill_data = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
