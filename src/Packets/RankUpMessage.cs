/*
 * A protobuf-net message of seven required int fields. Field 1 is a lone int, type. Fields 2 to 7
 * form three pairs (origin_rank with rank, oringin_friend_present with friend_present,
 * origin_gold_tree_harvest_amount with gold_tree_harvest_amount), each pair an origin field
 * followed by a field with the same stem.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankUpMessage")]
  public class RankUpMessage : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// type is a plain int, and this message ties it to no enum.
    /// </summary>
    private int _type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private int _origin_rank;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"origin_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int origin_rank
    {
      get { return _origin_rank; }
      set { _origin_rank = value; }
    }
    private int _rank;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    /// <summary>
    /// The Name string matches the property name letter for letter. Name does not go on the wire,
    /// so only field number 4 has to stay fixed for compatibility.
    /// </summary>
    private int _oringin_friend_present;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"oringin_friend_present", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int oringin_friend_present
    {
      get { return _oringin_friend_present; }
      set { _oringin_friend_present = value; }
    }
    private int _friend_present;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"friend_present", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int friend_present
    {
      get { return _friend_present; }
      set { _friend_present = value; }
    }
    private int _origin_gold_tree_harvest_amount;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"origin_gold_tree_harvest_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int origin_gold_tree_harvest_amount
    {
      get { return _origin_gold_tree_harvest_amount; }
      set { _origin_gold_tree_harvest_amount = value; }
    }
    /// <summary>
    /// All seven fields are TwosComplement varints, so a value of 300 takes two bytes and any
    /// negative value takes ten.
    /// </summary>
    private int _gold_tree_harvest_amount;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"gold_tree_harvest_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gold_tree_harvest_amount
    {
      get { return _gold_tree_harvest_amount; }
      set { _gold_tree_harvest_amount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
