/*
 * Protobuf contract for one reward: type, code and amount as required int fields 1 to 3.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserReward")]
  public class UserReward : global::ProtoBuf.IExtensible
  {
    [global::UnityEngine.SerializeField]
    private int _reward_type;
    /// <summary>
    /// Takes RewardType numbers: 1 for item, 2 for gold, 16 for emerald. As a varint, 16 still fits
    /// in one byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"reward_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int reward_type
    {
      get { return _reward_type; }
      set { _reward_type = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _reward_code;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"reward_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int reward_code
    {
      get { return _reward_code; }
      set { _reward_code = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _reward_amount;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"reward_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int reward_amount
    {
      get { return _reward_amount; }
      set { _reward_amount = value; }
    }
    /// <summary>
    /// Null until first needed. It keeps unknown fields read from data so they survive a rewrite.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Reachable only through IExtensible, which protobuf-net uses when reading and writing.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
