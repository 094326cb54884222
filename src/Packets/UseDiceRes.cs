/*
 * Protocol-buffer response returning a status code and a dice_number, both required 32-bit
 * integers under tags 1 and 2.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseDiceRes")]
  public class UseDiceRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _dice_number;
    /// <summary>
    /// Always written because of IsRequired, so a result of 0 is still sent; a 6 would encode as
    /// 0x10 0x06.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dice_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dice_number
    {
      get { return _dice_number; }
      set { _dice_number = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
