/*
 * Protocol-buffer response combining a status code, an evaluate_star count, one nested
 * AttributeUnit and a list of UserItem rewards. The scalars and the nested message are required
 * and always written. The rewards list is repeated, so an empty list adds nothing to the output,
 * and decoding appends to the list the object already owns.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateSingleStageRes")]
  public class UpdateSingleStageRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _evaluate_star;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"evaluate_star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int evaluate_star
    {
      get { return _evaluate_star; }
      set { _evaluate_star = value; }
    }
    /// <summary>
    /// The getter returns the stored reference, so changing the returned AttributeUnit changes this
    /// response's data too.
    /// </summary>
    private AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    private readonly global::System.Collections.Generic.List<UserItem> _user_reward = new global::System.Collections.Generic.List<UserItem>();
    [global::ProtoBuf.ProtoMember(4, Name=@"user_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserItem> user_reward
    {
      get { return _user_reward; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
