/*
 * Protocol-buffer message of four required integers whose tags are 1, 2, 3 and 7 rather than a
 * contiguous run. Decoding routes each value by its tag. Any field that arrives under a tag not
 * declared here is kept in the extension object, so re-encoding still emits it.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TransformUnit")]
  public class TransformUnit : global::ProtoBuf.IExtensible
  {
    private int _article_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"article_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int article_code
    {
      get { return _article_code; }
      set { _article_code = value; }
    }
    private int _transform_status;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"transform_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int transform_status
    {
      get { return _transform_status; }
      set { _transform_status = value; }
    }
    private int _transform_code;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"transform_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int transform_code
    {
      get { return _transform_code; }
      set { _transform_code = value; }
    }
    private int _transform_amount;
    /// <summary>
    /// Tag 7 follows 3 with no member in between; the number, not the position, is what ties this
    /// field to the peer's transform_amount.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"transform_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int transform_amount
    {
      get { return _transform_amount; }
      set { _transform_amount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
