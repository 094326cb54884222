/*
 * Protocol-buffer response with three required integers and a repeated list of UserFriend
 * messages. protobuf-net writes status_code, invited_limit and invited_number on every encode,
 * then one length-prefixed entry per friend. Unknown tags read from the wire are held in the
 * extension object and written back out.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakeFriendClaimRewardResponses")]
  public class TakeFriendClaimRewardResponses : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _invited_limit;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"invited_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int invited_limit
    {
      get { return _invited_limit; }
      set { _invited_limit = value; }
    }
    private int _invited_number;
    /// <summary>
    /// Carried as a separate field from invited_limit; the message itself does not check that one
    /// stays within the other.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"invited_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int invited_number
    {
      get { return _invited_number; }
      set { _invited_number = value; }
    }
    private readonly global::System.Collections.Generic.List<UserFriend> _friend_data = new global::System.Collections.Generic.List<UserFriend>();
    [global::ProtoBuf.ProtoMember(4, Name=@"friend_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserFriend> friend_data
    {
      get { return _friend_data; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Creates the extension store only when createIfMissing is true, so messages without unknown
    /// fields keep extensionObject null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
