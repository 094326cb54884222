/*
 * A protobuf-net message of four required fields: the strings user_access_token, user_access_id
 * and user_sns_nickname, and the int login_type.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserLogin")]
  public class UserLogin : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Field numbers 1 to 4 follow declaration order. Only the numbers, not the property names,
    /// identify the fields on the wire.
    /// </summary>
    private string _user_access_token;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string user_access_token
    {
      get { return _user_access_token; }
      set { _user_access_token = value; }
    }
    /// <summary>
    /// login_type is a bare int that no enum in this class constrains. As a TwosComplement varint,
    /// a negative value takes ten bytes.
    /// </summary>
    private int _login_type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"login_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int login_type
    {
      get { return _login_type; }
      set { _login_type = value; }
    }
    private string _user_access_id;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string user_access_id
    {
      get { return _user_access_id; }
      set { _user_access_id = value; }
    }
    private string _user_sns_nickname;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"user_sns_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string user_sns_nickname
    {
      get { return _user_sns_nickname; }
      set { _user_sns_nickname = value; }
    }
    /// <summary>
    /// extensionObject stays null until protobuf-net has an undeclared field to store, or until a
    /// caller asks with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
