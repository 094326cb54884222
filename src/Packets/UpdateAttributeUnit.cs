/*
 * Protocol-buffer wrapper holding one AttributeUnit message as its required tag 1.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateAttributeUnit")]
  public class UpdateAttributeUnit : global::ProtoBuf.IExtensible
  {
    private AttributeUnit _attribute_data;
    /// <summary>
    /// DataFormat.Default writes the AttributeUnit as a nested, length-prefixed message; the field
    /// starts null until it is set or decoded.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
