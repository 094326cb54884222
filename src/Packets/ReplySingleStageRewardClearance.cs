/*
 * A protobuf-net message with no status_code. It holds a required start_number int, a repeated
 * list of UserReward messages, and a required nested AttributeUnit.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplySingleStageRewardClearance")]
  public class ReplySingleStageRewardClearance : global::ProtoBuf.IExtensible
  {
    private int _start_number;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"start_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int start_number
    {
      get { return _start_number; }
      set { _start_number = value; }
    }
    /// <summary>
    /// Repeated field 2 is created up front and is getter-only, so decoded rewards are appended to
    /// it. Zero rewards send nothing and leave an empty list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserReward> _stage_reward = new global::System.Collections.Generic.List<UserReward>();
    [global::ProtoBuf.ProtoMember(2, Name=@"stage_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserReward> stage_reward
    {
      get { return _stage_reward; }
    }

    /// <summary>
    /// The setter keeps the reference it is given, and the AttributeUnit is encoded length-prefixed
    /// under field 3.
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
