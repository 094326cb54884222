/*
 * Protocol-buffer message describing one item use, with three required integer fields under tags 1
 * to 3; UsePropsRequest carries a list of these. protobuf-net fills the fields through the
 * property setters when decoding.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseItemUnit")]
  public class UseItemUnit : global::ProtoBuf.IExtensible
  {
    private int _use_currency;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"use_currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int use_currency
    {
      get { return _use_currency; }
      set { _use_currency = value; }
    }
    private int _use_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"use_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int use_id
    {
      get { return _use_id; }
      set { _use_id = value; }
    }
    private int _use_amout;
    /// <summary>
    /// Only tag 3 identifies this field in the binary encoding; the Name string matters for schema
    /// output, not for decoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"use_amout", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int use_amout
    {
      get { return _use_amout; }
      set { _use_amout = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
