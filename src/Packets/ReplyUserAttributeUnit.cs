/*
 * A protobuf-net reply that carries a required status_code and a required nested AttributeUnit
 * under field 2. The StatusCode enum's documentation gives 1 as success.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyUserAttributeUnit")]
  public class ReplyUserAttributeUnit : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// user_attribute is encoded as a length-prefixed sub-message, and the setter stores the
    /// reference as given without copying it.
    /// </summary>
    private AttributeUnit _user_attribute;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_attribute", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit user_attribute
    {
      get { return _user_attribute; }
      set { _user_attribute = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
