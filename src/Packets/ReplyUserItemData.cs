/*
 * A protobuf-net reply that starts with a nested HeaderBase instead of a bare status_code. It is
 * followed by a repeated list of UserItem messages and a required nested AttributeUnit.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyUserItemData")]
  public class ReplyUserItemData : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The StatusCode enum documents a header_base status of CONTINUTE (2) as asking for the next
    /// page of a paged reply.
    /// </summary>
    private HeaderBase _header_base;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"header_base", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public HeaderBase header_base
    {
      get { return _header_base; }
      set { _header_base = value; }
    }
    /// <summary>
    /// Decoded items are appended to this list, which is created up front. An empty list writes
    /// nothing for field 2.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserItem> _user_item = new global::System.Collections.Generic.List<UserItem>();
    [global::ProtoBuf.ProtoMember(2, Name=@"user_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserItem> user_item
    {
      get { return _user_item; }
    }

    private AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
