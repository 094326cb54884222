/*
 * A protobuf-net message with nine required fields: ints and strings plus three nested messages of
 * types team, AttributeUnit and RankData. The nested messages are written length-prefixed under
 * field numbers 3, 8 and 9. IsRequired makes protobuf-net write the int fields even when they are
 * 0.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QuickBattleStart")]
  public class QuickBattleStart : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The StatusCode and ReplyStatus enums, documented as status_code values, both give success as
    /// 1. Under TwosComplement a negative code encodes as a ten-byte varint.
    /// </summary>
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _room_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    /// <summary>
    /// The setter stores the team reference it is given and makes no copy.
    /// </summary>
    private team _team_data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"team_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public team team_data
    {
      get { return _team_data; }
      set { _team_data = value; }
    }
    /// <summary>
    /// player_name, sns_id and country are each written as length-prefixed UTF-8 under fields 4 to
    /// 6.
    /// </summary>
    private string _player_name;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"player_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string player_name
    {
      get { return _player_name; }
      set { _player_name = value; }
    }
    private string _sns_id;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"sns_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sns_id
    {
      get { return _sns_id; }
      set { _sns_id = value; }
    }
    private string _country;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"country", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string country
    {
      get { return _country; }
      set { _country = value; }
    }
    private int _bead_num;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"bead_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bead_num
    {
      get { return _bead_num; }
      set { _bead_num = value; }
    }
    private AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    private RankData _standing_data;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"standing_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public RankData standing_data
    {
      get { return _standing_data; }
      set { _standing_data = value; }
    }
    /// <summary>
    /// protobuf-net stores undeclared fields here, and GetExtensionObject creates this store only
    /// when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
