/*
 * Protocol-buffer response pairing a required status_code with a repeated list of UserItem
 * messages. The list is readonly and getter-only, so callers add to it rather than replace it, and
 * protobuf-net appends decoded items to it.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SynchronizeUserItemRes")]
  public class SynchronizeUserItemRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private readonly global::System.Collections.Generic.List<UserItem> _user_item = new global::System.Collections.Generic.List<UserItem>();
    /// <summary>
    /// An empty list writes no bytes for tag 2, so an empty reply and one lacking the field decode
    /// the same way.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"user_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserItem> user_item
    {
      get { return _user_item; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
