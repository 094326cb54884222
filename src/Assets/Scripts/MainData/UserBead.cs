/*
 * Records one bead entry as a protobuf-net message: two integer ids, an amount and two 64-bit date
 * values, all required and tagged 1 to 5. The layout matches UserDice field for field, with the
 * same types under the same tags.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserBead")]
  public class UserBead : global::ProtoBuf.IExtensible
  {
    private int _bead_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"bead_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bead_sid
    {
      get { return _bead_sid; }
      set { _bead_sid = value; }
    }
    private int _bead_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"bead_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bead_id
    {
      get { return _bead_id; }
      set { _bead_id = value; }
    }
    private int _bead_amount;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"bead_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bead_amount
    {
      get { return _bead_amount; }
      set { _bead_amount = value; }
    }
    /// <summary>
    /// Dates travel as signed 64-bit varints. This class fixes no unit for them, so the reader must
    /// interpret them the same way the sender wrote them.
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
    /// Keeps fields with unknown tags from the stream, so reading a message and writing it again
    /// does not drop them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
