/*
 * Protocol-buffer response with two required integers, three required nested messages
 * (AttributeUnit, RankData, BonusStageOpeningInfo) and two repeated lists of UserItem rewards and
 * RankUpMessage entries. Nested members start null and are filled only by a setter or by decoding,
 * while both lists exist from construction and are exposed by reference. protobuf-net emits
 * members in tag order 1 to 7, so the bonus info follows the two lists on the wire.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUserWorldScoreRes")]
  public class UpdateUserWorldScoreRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// status_code and rank_score are separate tags 1 and 2, and both go out even when 0.
    /// </summary>
    private int _rank_score;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rank_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rank_score
    {
      get { return _rank_score; }
      set { _rank_score = value; }
    }
    private AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    private RankData _rank_data;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"rank_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public RankData rank_data
    {
      get { return _rank_data; }
      set { _rank_data = value; }
    }
    private readonly global::System.Collections.Generic.List<UserItem> _user_reward = new global::System.Collections.Generic.List<UserItem>();
    [global::ProtoBuf.ProtoMember(5, Name=@"user_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserItem> user_reward
    {
      get { return _user_reward; }
    }
  
    private readonly global::System.Collections.Generic.List<RankUpMessage> _rank_up_message = new global::System.Collections.Generic.List<RankUpMessage>();
    /// <summary>
    /// Each RankUpMessage is one length-prefixed record under tag 6, so three entries give three
    /// separate tag-6 records.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, Name=@"rank_up_message", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RankUpMessage> rank_up_message
    {
      get { return _rank_up_message; }
    }
  
    private BonusStageOpeningInfo _bonus_stage_opening_info;
    /// <summary>
    /// Tag 7 comes after the repeated fields on the wire; decoding does not depend on this order,
    /// since each value is matched by its tag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"bonus_stage_opening_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public BonusStageOpeningInfo bonus_stage_opening_info
    {
      get { return _bonus_stage_opening_info; }
      set { _bonus_stage_opening_info = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
