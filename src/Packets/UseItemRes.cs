/*
 * Protocol-buffer response returning a required status code and a single required UserItem
 * sub-message.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseItemRes")]
  public class UseItemRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    /// <summary>
    /// Tag 1 is written first, since protobuf-net emits members in ascending tag order.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private UserItem _item_data;
    /// <summary>
    /// The setter stores the given reference, so a later change to that UserItem shows through
    /// item_data.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public UserItem item_data
    {
      get { return _item_data; }
      set { _item_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
