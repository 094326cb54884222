/*
 * Reply that pairs a status code with a token string, both required. A status of 0 is therefore
 * still written rather than left off the wire.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserAccessBindRes")]
  public class UserAccessBindRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    /// <summary>
    /// TwosComplement makes this a plain varint, so a negative code such as -1 takes ten bytes on
    /// the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private string _user_token;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string user_token
    {
      get { return _user_token; }
      set { _user_token = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
