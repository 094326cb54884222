/*
 * Asks to claim invite rewards for one user and lists UserFriend entries with the request.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendInvitedClaimRewardRequest")]
  public class FriendInvitedClaimRewardRequest : global::ProtoBuf.IExtensible
  {
    private int _user_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    private readonly global::System.Collections.Generic.List<UserFriend> _friend_data = new global::System.Collections.Generic.List<UserFriend>();
    /// <summary>
    /// Callers fill this getter-only list; each UserFriend is written as a nested message under tag
    /// 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"friend_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserFriend> friend_data
    {
      get { return _friend_data; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Unknown fields read from the wire are kept here and written back out if the message is
    /// serialised again.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
