/*
 * A harvest request for one user, carrying any number of FarmingReq entries for individual fields.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingHarvestRequest")]
  public class FarmingHarvestRequest : global::ProtoBuf.IExtensible
  {
    private int _user_sid;
    /// <summary>
    /// IsRequired keeps user_sid on the wire even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    /// <summary>
    /// The list has no setter, so callers add FarmingReq entries to it. When it has none, the
    /// repeated field is left out of the encoded message.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FarmingReq> _farming_request = new global::System.Collections.Generic.List<FarmingReq>();
    [global::ProtoBuf.ProtoMember(2, Name=@"farming_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FarmingReq> farming_request
    {
      get { return _farming_request; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
