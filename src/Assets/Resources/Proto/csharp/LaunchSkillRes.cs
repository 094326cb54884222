/*
 * A protobuf-net reply with a required status code, a required bool launch_ack and a required
 * float additional_rate. The bool is written as a one-byte varint, 0 or 1, after key byte 0x10.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"LaunchSkillRes")]
    public partial class LaunchSkillRes : IExtensible
    {
        public LaunchSkillRes() {}
        
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        private bool _launch_ack;
        [ProtoMember(2, IsRequired = true, Name=@"launch_ack", DataFormat = DataFormat.Default)]
        public bool launch_ack
        {
            get { return _launch_ack; }
            set { _launch_ack = value; }
        }
        /// <summary>
        /// FixedSize stores the float as four little-endian IEEE 754 bytes after key byte 0x1D. For
        /// example, 1.5f becomes 1D 00 00 C0 3F, so this field always takes five bytes whatever its
        /// value.
        /// </summary>
        private float _additional_rate;
        [ProtoMember(3, IsRequired = true, Name=@"additional_rate", DataFormat = DataFormat.FixedSize)]
        public float additional_rate
        {
            get { return _additional_rate; }
            set { _additional_rate = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
