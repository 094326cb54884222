/*
 * A protobuf-net reply that pairs a required status_code with a repeated list of TariffUnit
 * messages. The StatusCode and ReplyStatus enums document 1 as success.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyQuickRankTariffList")]
  public class ReplyQuickRankTariffList : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// The list is getter-only and created up front, so deserialization appends to it. Each
    /// TariffUnit is written as its own length-prefixed field-2 entry, and an empty list writes
    /// nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TariffUnit> _tariff_list = new global::System.Collections.Generic.List<TariffUnit>();
    [global::ProtoBuf.ProtoMember(2, Name=@"tariff_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TariffUnit> tariff_list
    {
      get { return _tariff_list; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
