/*
 * The harvest reply is only a list of FarmingRes entries, with no status code of its own.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingHarvestResponses")]
  public class FarmingHarvestResponses : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Created empty and filled by protobuf-net while decoding, so an empty reply gives an empty
    /// list rather than null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FarmingRes> _farming_responses = new global::System.Collections.Generic.List<FarmingRes>();
    [global::ProtoBuf.ProtoMember(1, Name=@"farming_responses", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FarmingRes> farming_responses
    {
      get { return _farming_responses; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
