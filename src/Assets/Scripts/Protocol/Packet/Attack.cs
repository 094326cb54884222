/*
 * Protobuf-net message for an attack in a room: room_id under tag 1 and attack under tag 2, both
 * required and written as varints, plus an extension store that keeps wire fields the class does
 * not declare.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"Attack")]
  public class Attack : IExtensible
  {
        private long _room_id;
    [ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = DataFormat.TwosComplement)]
    public long room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
        private int _attack;
    [ProtoMember(2, IsRequired = true, Name=@"attack", DataFormat = DataFormat.TwosComplement)]
    public int attack
    {
      get { return _attack; }
      set { _attack = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
