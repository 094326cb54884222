/*
 * Describes one field in a harvest request by its field code, fruit status and end date. It is
 * carried inside FarmingHarvestRequest.farming_request.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingReq")]
  public class FarmingReq : global::ProtoBuf.IExtensible
  {
    private int _field_code;
    /// <summary>
    /// All three fields are required, so protobuf-net writes each one even when it holds 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"field_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int field_code
    {
      get { return _field_code; }
      set { _field_code = value; }
    }
    private int _fruit_status;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fruit_status
    {
      get { return _fruit_status; }
      set { _fruit_status = value; }
    }
    private long _end_date;
    /// <summary>
    /// end_date is the only 64-bit field. Negative values, like other TwosComplement ints, take ten
    /// bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long end_date
    {
      get { return _end_date; }
      set { _end_date = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
