/*
 * Protobuf-net message for a bead turn in a room: room_id as a 64-bit varint under tag 1 and
 * bead_id as a 32-bit varint under tag 2, both required, plus a store for unknown wire fields.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"BeadTurn")]
  public class BeadTurn : IExtensible
  {
        private long _room_id;
    [ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = DataFormat.TwosComplement)]
    public long room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
        private int _bead_id;
    [ProtoMember(2, IsRequired = true, Name=@"bead_id", DataFormat = DataFormat.TwosComplement)]
    public int bead_id
    {
      get { return _bead_id; }
      set { _bead_id = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
