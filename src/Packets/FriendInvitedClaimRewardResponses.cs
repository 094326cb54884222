/*
 * Returns a status code, a list of UserFriend entries and one AttributeUnit for the invite reward
 * claim.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendInvitedClaimRewardResponses")]
  public class FriendInvitedClaimRewardResponses : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    /// <summary>
    /// status_code is written even when 0 because it is required.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private readonly global::System.Collections.Generic.List<UserFriend> _friend_data = new global::System.Collections.Generic.List<UserFriend>();
    /// <summary>
    /// The list is never null: it starts empty and the decoder appends each UserFriend it reads.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"friend_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserFriend> friend_data
    {
      get { return _friend_data; }
    }

    /// <summary>
    /// Unlike the list, this nested message has a setter and stays null until it is set or decoded.
    /// </summary>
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
