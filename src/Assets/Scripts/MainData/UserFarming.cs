/*
 * Holds a farming state as a protobuf-net message: an account id, a field status and five slots
 * laid out the same way, each with a start date, an end date and a fruit status. UserData embeds
 * one of these under tag 20, so it travels inside that message as a length-prefixed sub-message.
 * Slot n uses tags 3n, 3n+1 and 3n+2; for slot three that gives 9, 10 and 11. Every field is
 * required, so all seventeen are written on each serialization even when they hold zero.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserFarming")]
  public class UserFarming : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// SerializeField lets Unity's serializer store these private fields and show them in the
    /// Inspector. This is separate from protobuf-net, which reads and writes through the public
    /// properties carrying the ProtoMember attributes.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _account_sid;
    /// <summary>
    /// Nothing in this class checks this value against the account_sid of an enclosing UserData.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_sid
    {
      get { return _account_sid; }
      set { _account_sid = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _field_status;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"field_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int field_status
    {
      get { return _field_status; }
      set { _field_status = value; }
    }
    /// <summary>
    /// Slot one uses tags 3 to 5. Renaming a property leaves the wire format unchanged, but
    /// changing its tag number breaks reading data written by the other side.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _one_staring_date;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"one_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long one_staring_date
    {
      get { return _one_staring_date; }
      set { _one_staring_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _one_end_date;
    /// <summary>
    /// Start and end are independent signed 64-bit varints. No code here checks that the end comes
    /// after the start.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"one_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long one_end_date
    {
      get { return _one_end_date; }
      set { _one_end_date = value; }
    }
    /// <summary>
    /// The fruit status is a plain int that this class only stores and transports. It gives the
    /// values no meaning of its own.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _one_fruit_status;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"one_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int one_fruit_status
    {
      get { return _one_fruit_status; }
      set { _one_fruit_status = value; }
    }
    /// <summary>
    /// Slot two uses tags 6 to 8 and has the same shape as slot one.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _two_staring_date;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"two_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long two_staring_date
    {
      get { return _two_staring_date; }
      set { _two_staring_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _two_end_date;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"two_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long two_end_date
    {
      get { return _two_end_date; }
      set { _two_end_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _two_fruit_status;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"two_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int two_fruit_status
    {
      get { return _two_fruit_status; }
      set { _two_fruit_status = value; }
    }
    /// <summary>
    /// Slot three uses tags 9 to 11.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _three_staring_date;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"three_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long three_staring_date
    {
      get { return _three_staring_date; }
      set { _three_staring_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _three_end_date;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"three_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long three_end_date
    {
      get { return _three_end_date; }
      set { _three_end_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _three_fruit_status;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"three_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int three_fruit_status
    {
      get { return _three_fruit_status; }
      set { _three_fruit_status = value; }
    }
    /// <summary>
    /// Slot four uses tags 12 to 14.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _four_staring_date;
    [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"four_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long four_staring_date
    {
      get { return _four_staring_date; }
      set { _four_staring_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _four_end_date;
    [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"four_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long four_end_date
    {
      get { return _four_end_date; }
      set { _four_end_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _four_fruit_status;
    [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"four_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int four_fruit_status
    {
      get { return _four_fruit_status; }
      set { _four_fruit_status = value; }
    }
    /// <summary>
    /// Slot five uses tags 15 to 17, which are the last tags declared. Another slot would need new
    /// tags starting at 18.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _five_staring_date;
    [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"five_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long five_staring_date
    {
      get { return _five_staring_date; }
      set { _five_staring_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _five_end_date;
    [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"five_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long five_end_date
    {
      get { return _five_end_date; }
      set { _five_end_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _five_fruit_status;
    [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"five_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int five_fruit_status
    {
      get { return _five_fruit_status; }
      set { _five_fruit_status = value; }
    }
    /// <summary>
    /// This is the unknown-field store. protobuf-net creates it on demand when it reads a tag not
    /// listed here, and writes its contents back on serialization.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
