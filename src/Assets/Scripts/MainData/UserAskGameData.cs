/*
 * Request message made of an integer ask type and an embedded HeaderBase, which protobuf-net
 * writes as a length-prefixed sub-message under tag 2.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserAskGameData")]
  public class UserAskGameData : global::ProtoBuf.IExtensible
  {
    private int _ask_type;
    /// <summary>
    /// This is a tag 1 varint. Because it is required, zero is written too.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ask_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ask_type
    {
      get { return _ask_type; }
      set { _ask_type = value; }
    }
    /// <summary>
    /// Starts as null, and nothing in this class creates a HeaderBase, so the caller assigns one.
    /// </summary>
    private HeaderBase _header_base;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"header_base", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public HeaderBase header_base
    {
      get { return _header_base; }
      set { _header_base = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
