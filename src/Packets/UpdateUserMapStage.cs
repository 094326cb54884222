/*
 * Protocol-buffer message whose only field is a repeated list of MapStage messages under tag 1,
 * with unknown tags kept in the extension object.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUserMapStage")]
  public class UpdateUserMapStage : global::ProtoBuf.IExtensible
  {
    private readonly global::System.Collections.Generic.List<MapStage> _map_stage = new global::System.Collections.Generic.List<MapStage>();
    /// <summary>
    /// No IsRequired here: a repeated field can be absent, which decodes as an empty list.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"map_stage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapStage> map_stage
    {
      get { return _map_stage; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
