/*
 * A protobuf-net reply with a required status_code and two repeated fields: plain ints in
 * stage_list and SingleStageUnit messages in single_list.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplySingleStageList")]
  public class ReplySingleStageList : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// Without IsPacked, protobuf-net writes each int as its own field-2 varint instead of one
    /// packed block, so a list of 3 ids gives 3 tagged entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _stage_list = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"stage_list", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> stage_list
    {
      get { return _stage_list; }
    }

    /// <summary>
    /// Both lists start empty and are only appended to during deserialization. Nothing in this
    /// class ties their lengths together.
    /// </summary>
    private readonly global::System.Collections.Generic.List<SingleStageUnit> _single_list = new global::System.Collections.Generic.List<SingleStageUnit>();
    [global::ProtoBuf.ProtoMember(3, Name=@"single_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SingleStageUnit> single_list
    {
      get { return _single_list; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
