/*
 * Carries two 64-bit identifiers as a protobuf-net message. Both are required, so each is written
 * to the wire even when zero. Both are sent as plain varints rather than zigzag-encoded ones.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseRatio")]
  public class UseRatio : global::ProtoBuf.IExtensible
  {
    private long _room_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    private long _user_sid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    /// <summary>
    /// Keeps fields with tags not listed here that were met while reading, so a read-then-write
    /// round trip writes them back. The object is created lazily when protobuf-net asks with
    /// createIfMissing.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
