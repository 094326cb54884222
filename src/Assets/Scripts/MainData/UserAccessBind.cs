/*
 * Describes one binding request as a protobuf-net message: an integer bind type plus three
 * strings, all required and tagged 1 to 4. The tag numbers, not the property names, identify each
 * field on the wire, so they must stay the same on both ends of the connection.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserAccessBind")]
  public class UserAccessBind : global::ProtoBuf.IExtensible
  {
    private int _bind_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"bind_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bind_type
    {
      get { return _bind_type; }
      set { _bind_type = value; }
    }
    private string _sns_access_id;
    /// <summary>
    /// Strings use the default format, which is length-prefixed UTF-8 bytes. The field starts as
    /// null until it is assigned or read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sns_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sns_access_id
    {
      get { return _sns_access_id; }
      set { _sns_access_id = value; }
    }
    private string _sns_access_token;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"sns_access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sns_access_token
    {
      get { return _sns_access_token; }
      set { _sns_access_token = value; }
    }
    private string _sns_nickname;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"sns_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sns_nickname
    {
      get { return _sns_nickname; }
      set { _sns_nickname = value; }
    }
    /// <summary>
    /// Stores unknown tags from the incoming stream so they survive being written out again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
