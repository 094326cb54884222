/*
 * Protocol-buffer message of seven required integer fields, tags 1 through 7, each backed by a
 * private field that Unity can also serialize. protobuf-net writes all seven on every encode,
 * zeros included, so a decoded copy matches the sender field for field. No property checks its
 * value: the upper_limit and lower_limit pair, for example, is stored as given with no ordering
 * enforced.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TariffUnit")]
  public class TariffUnit : global::ProtoBuf.IExtensible
  {
    [global::UnityEngine.SerializeField]
    private int _rank;
    /// <summary>
    /// A rank of 5 encodes as the bytes 0x08 0x05: the key (1 &lt;&lt; 3 | 0), then the varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _bead_size;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"bead_size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bead_size
    {
      get { return _bead_size; }
      set { _bead_size = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _tickets;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"tickets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tickets
    {
      get { return _tickets; }
      set { _tickets = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _upper_limit;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"upper_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int upper_limit
    {
      get { return _upper_limit; }
      set { _upper_limit = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _lower_limit;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"lower_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lower_limit
    {
      get { return _lower_limit; }
      set { _lower_limit = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _friend_present;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"friend_present", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int friend_present
    {
      get { return _friend_present; }
      set { _friend_present = value; }
    }
    /// <summary>
    /// Tag 7 is the highest here; tags up to 15 still fit in a one-byte key, so 7 gives 0x38.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _gold_farm;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"gold_farm", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gold_farm
    {
      get { return _gold_farm; }
      set { _gold_farm = value; }
    }
    /// <summary>
    /// Unlike the data fields, this has no SerializeField mark, so Unity's serializer leaves it out
    /// and only protobuf-net uses it.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
