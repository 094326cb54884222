/*
 * Requests a friend list for one user, identified by a string access id.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendList")]
  public class FriendList : global::ProtoBuf.IExtensible
  {
    private string _user_access_id;
    /// <summary>
    /// The id is a length-prefixed UTF-8 string under tag 1, and it is null until set.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string user_access_id
    {
      get { return _user_access_id; }
      set { _user_access_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
