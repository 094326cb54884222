/*
 * A protobuf-net message named dice with two required ints, dice_sid and dice_type, and a repeated
 * int list, dice_value.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"dice")]
  public class dice : global::ProtoBuf.IExtensible
  {
    private int _dice_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dice_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dice_sid
    {
      get { return _dice_sid; }
      set { _dice_sid = value; }
    }
    private int _dice_type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dice_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dice_type
    {
      get { return _dice_type; }
      set { _dice_type = value; }
    }
    /// <summary>
    /// dice_value is written unpacked, one field-3 varint per element, so [1, 6] gives two tagged
    /// entries. The list starts empty and decoding appends to it. An empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _dice_value = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"dice_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> dice_value
    {
      get { return _dice_value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
