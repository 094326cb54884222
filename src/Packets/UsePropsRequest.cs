/*
 * Protocol-buffer request with two required integers and a repeated list of UseItemUnit messages,
 * each holding use_currency, use_id and use_amout values. Callers fill use_item through its
 * getter. Every entry becomes its own tag-3 record, and an empty list sends only the two integers.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UsePropsRequest")]
  public class UsePropsRequest : global::ProtoBuf.IExtensible
  {
    private int _scenes_status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"scenes_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int scenes_status
    {
      get { return _scenes_status; }
      set { _scenes_status = value; }
    }
    private int _target_code;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"target_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int target_code
    {
      get { return _target_code; }
      set { _target_code = value; }
    }
    private readonly global::System.Collections.Generic.List<UseItemUnit> _use_item = new global::System.Collections.Generic.List<UseItemUnit>();
    /// <summary>
    /// The field is readonly and has no setter, so to replace the contents, clear and refill this
    /// list rather than assigning a new one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"use_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UseItemUnit> use_item
    {
      get { return _use_item; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
