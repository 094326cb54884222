/*
 * Minimal protobuf-net message with only a required room_id under tag 1, written as a 64-bit
 * varint, plus an extension store for undeclared wire fields.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"CheckConnect")]
  public class CheckConnect : IExtensible
  {
        private long _room_id;
    [ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = DataFormat.TwosComplement)]
    public long room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
