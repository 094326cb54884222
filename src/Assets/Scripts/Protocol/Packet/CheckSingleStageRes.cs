/*
 * Response message pairing a required status_code under tag 1 with a required stage_id under tag
 * 2, both 32-bit varints. The meanings of the codes are not defined here.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"CheckSingleStageRes")]
  public class CheckSingleStageRes : IExtensible
  {
        private int _status_code;
    [ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
        /// <summary>
        /// stage_id uses tag 2 here but tag 1 in the request, so the two types cannot read each
        /// other's bytes.
        /// </summary>
        private int _stage_id;
    [ProtoMember(2, IsRequired = true, Name=@"stage_id", DataFormat = DataFormat.TwosComplement)]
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
