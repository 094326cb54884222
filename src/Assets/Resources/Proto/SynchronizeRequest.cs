/*
 * Protocol-buffer message carrying one required integer, sync_type, under tag 1; protobuf-net
 * reads and writes it through the attribute metadata and keeps any unknown fields in the extension
 * object.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SynchronizeRequest")]
  public class SynchronizeRequest : global::ProtoBuf.IExtensible
  {
    private int _sync_type;
    /// <summary>
    /// IsRequired makes the value go on the wire even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"sync_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sync_type
    {
      get { return _sync_type; }
      set { _sync_type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
