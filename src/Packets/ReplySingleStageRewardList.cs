/*
 * A protobuf-net reply of two required ints, status_code (field 1) and stage_id (field 2).
 * IsRequired makes protobuf-net write both even when they are 0, and the StatusCode and
 * ReplyStatus enums document 1 as success.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplySingleStageRewardList")]
  public class ReplySingleStageRewardList : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _stage_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stage_id
    {
      get { return _stage_id; }
      set { _stage_id = value; }
    }
    /// <summary>
    /// Any undeclared fields received are kept here and written back out.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
