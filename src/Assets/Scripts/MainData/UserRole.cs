/*
 * Protobuf contract holding a single required int, the role code, as field 1. Its extension object
 * keeps any other fields read, so they survive a rewrite.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserRole")]
  public class UserRole : global::ProtoBuf.IExtensible
  {
    [global::UnityEngine.SerializeField]
    private int _role_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"role_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int role_code
    {
      get { return _role_code; }
      set { _role_code = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
