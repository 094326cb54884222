/*
 * Protocol-buffer reply made of a required status_code and any number of UserRole messages under
 * tag 2. Decoding into a reused instance adds to user_role, since the list is created once with
 * the object and exposed only by a getter.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SynchronizeUserRoleRes")]
  public class SynchronizeUserRoleRes : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Written even when 0, because IsRequired forces the field out.
    /// </summary>
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private readonly global::System.Collections.Generic.List<UserRole> _user_role = new global::System.Collections.Generic.List<UserRole>();
    [global::ProtoBuf.ProtoMember(2, Name=@"user_role", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserRole> user_role
    {
      get { return _user_role; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
