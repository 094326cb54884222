/*
 * Protobuf contract for one owned pet: pet code, a cumulative count, take status and creation
 * time, as required fields 1 to 4.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserPet")]
  public class UserPet : global::ProtoBuf.IExtensible
  {
    [global::UnityEngine.SerializeField]
    private int _pet_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"pet_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pet_code
    {
      get { return _pet_code; }
      set { _pet_code = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _cumulative_number;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"cumulative_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cumulative_number
    {
      get { return _cumulative_number; }
      set { _cumulative_number = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _take_status;
    /// <summary>
    /// Holds a UserPetTakeStatus number: 0 for none, 1 for an emerald gacha.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"take_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int take_status
    {
      get { return _take_status; }
      set { _take_status = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _create_date;
    /// <summary>
    /// A 64-bit long, so its varint can take up to ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long create_date
    {
      get { return _create_date; }
      set { _create_date = value; }
    }
    /// <summary>
    /// Null until first needed. It keeps unknown fields read from data so they are written back
    /// out.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
