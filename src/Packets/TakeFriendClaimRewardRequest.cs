/*
 * Protocol-buffer request holding a single required integer, user_sid, as tag 1.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakeFriendClaimRewardRequest")]
  public class TakeFriendClaimRewardRequest : global::ProtoBuf.IExtensible
  {
    private int _user_sid;
    /// <summary>
    /// TwosComplement means a plain varint: 150 takes two bytes, while any negative value takes
    /// ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
