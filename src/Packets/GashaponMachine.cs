/*
 * A protobuf-net message of ten required fields, numbered 1 to 10, each a public property over a
 * private backing field. Every member is IsRequired, so protobuf-net writes each numeric field
 * even when it is 0 rather than skipping it as a default. Implementing IExtensible lets
 * protobuf-net keep fields that the contract does not declare in extensionObject when reading, and
 * write them back out on the next serialize.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponMachine")]
  public class GashaponMachine : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// SerializeField lets Unity's serializer store these private fields in this [Serializable]
    /// class. protobuf-net reaches the same fields through the attributed properties, so both
    /// serializers see one set of values.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _machine_code;
    /// <summary>
    /// Only the number 1 and the wire type go on the wire, not Name, so changing a number breaks
    /// exchange with any side that still uses the old one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"machine_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int machine_code
    {
      get { return _machine_code; }
      set { _machine_code = value; }
    }
    [global::UnityEngine.SerializeField]
    private string _machine_name;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"machine_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string machine_name
    {
      get { return _machine_name; }
      set { _machine_name = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _machine_currency;
    /// <summary>
    /// The ItemType enum is documented as this field's value set: Gold 1, Emerald 2, SubscriptionAd
    /// 3, Ad 4.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"machine_currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int machine_currency
    {
      get { return _machine_currency; }
      set { _machine_currency = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _machine_pay_amount;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"machine_pay_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int machine_pay_amount
    {
      get { return _machine_pay_amount; }
      set { _machine_pay_amount = value; }
    }
    [global::UnityEngine.SerializeField]
    private string _pet_code_one;
    /// <summary>
    /// These are three separate required string fields, 5 to 7, rather than one repeated field, so
    /// a different count means adding or removing field numbers.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"pet_code_one", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string pet_code_one
    {
      get { return _pet_code_one; }
      set { _pet_code_one = value; }
    }
    [global::UnityEngine.SerializeField]
    private string _pet_code_two;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"pet_code_two", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string pet_code_two
    {
      get { return _pet_code_two; }
      set { _pet_code_two = value; }
    }
    [global::UnityEngine.SerializeField]
    private string _pet_code_three;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"pet_code_three", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string pet_code_three
    {
      get { return _pet_code_three; }
      set { _pet_code_three = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _starting_date;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"starting_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long starting_date
    {
      get { return _starting_date; }
      set { _starting_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _expiry_date;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"expiry_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long expiry_date
    {
      get { return _expiry_date; }
      set { _expiry_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _banner_id;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"banner_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int banner_id
    {
      get { return _banner_id; }
      set { _banner_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
