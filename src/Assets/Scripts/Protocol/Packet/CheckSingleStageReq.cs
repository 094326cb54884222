/*
 * Request message with one required stage_id under tag 1 as a 32-bit varint. CheckSingleStageRes
 * carries its own stage_id under tag 2, next to a status_code.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"CheckSingleStageReq")]
  public class CheckSingleStageReq : IExtensible
  {
        private int _stage_id;
    [ProtoMember(1, IsRequired = true, Name=@"stage_id", DataFormat = DataFormat.TwosComplement)]
    public int stage_id
    {
      get { return _stage_id; }
      set { _stage_id = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
