/*
 * Protobuf contract for a rank record holding battle_rank, total_score, bonus_count, total_timers
 * and win_timers. All five members are required, with fixed field numbers 1 to 5, and each is
 * written as a two's-complement varint. Each property wraps a private field that Unity can also
 * serialize.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankData")]
  public class RankData : global::ProtoBuf.IExtensible
  {
    [global::UnityEngine.SerializeField]
    private int _battle_rank;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"battle_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battle_rank
    {
      get { return _battle_rank; }
      set { _battle_rank = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _total_score;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"total_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long total_score
    {
      get { return _total_score; }
      set { _total_score = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _bonus_count;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"bonus_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bonus_count
    {
      get { return _bonus_count; }
      set { _bonus_count = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _total_timers;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"total_timers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int total_timers
    {
      get { return _total_timers; }
      set { _total_timers = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _win_timers;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"win_timers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int win_timers
    {
      get { return _win_timers; }
      set { _win_timers = value; }
    }
    /// <summary>
    /// Created on demand by Extensible.GetExtensionObject when createIfMissing is true. It holds
    /// fields that are read but not declared here, so they survive a read and rewrite.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
