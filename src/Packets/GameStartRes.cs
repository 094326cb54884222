/*
 * Replies to GameStart with a status code and a random value, both required varint ints.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameStartRes")]
  public class GameStartRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _random_value;
    /// <summary>
    /// Being TwosComplement rather than ZigZag, a negative random_value costs ten bytes on the
    /// wire, while small positive ones take one or two.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"random_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int random_value
    {
      get { return _random_value; }
      set { _random_value = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Holds fields this contract does not declare so they survive re-serialisation.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
