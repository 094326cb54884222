/*
 * A protobuf-net message holding one required 64-bit sysTime at tag 1. It is encoded as a plain
 * varint, so larger values take more bytes, up to ten.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"HeartBeatTask")]
    public partial class HeartBeatTask : IExtensible
    {
        public HeartBeatTask() {}
        
        private long _sysTime;
        [ProtoMember(1, IsRequired = true, Name=@"sysTime", DataFormat = DataFormat.TwosComplement)]
        public long sysTime
        {
            get { return _sysTime; }
            set { _sysTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
