/*
 * Records one dice entry as a protobuf-net message: an sid, an id, an amount and two 64-bit dates,
 * all required and tagged 1 to 5. It has the same shape as UserBead, so the two encode identically
 * apart from their contract names.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserDice")]
  public class UserDice : global::ProtoBuf.IExtensible
  {
    private int _dice_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dice_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dice_sid
    {
      get { return _dice_sid; }
      set { _dice_sid = value; }
    }
    private int _dice_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dice_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dice_id
    {
      get { return _dice_id; }
      set { _dice_id = value; }
    }
    /// <summary>
    /// The amount is a signed int with no range check here. A negative value is stored and sent
    /// as-is, taking ten bytes as a twos-complement varint.
    /// </summary>
    private int _dice_amount;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"dice_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dice_amount
    {
      get { return _dice_amount; }
      set { _dice_amount = value; }
    }
    /// <summary>
    /// The expiry and creation dates are separate longs. Nothing here checks their order or
    /// compares either one with the current time.
    /// </summary>
    private long _expire_date;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long expire_date
    {
      get { return _expire_date; }
      set { _expire_date = value; }
    }
    private long _create_date;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long create_date
    {
      get { return _create_date; }
      set { _create_date = value; }
    }
    /// <summary>
    /// Holds tags this class does not declare, so they are written back unchanged.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
