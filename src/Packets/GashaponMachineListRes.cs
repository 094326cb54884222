/*
 * A protobuf-net reply that holds a required status_code under field 1 and a repeated list of
 * GashaponMachine messages under field 2.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponMachineListRes")]
  public class GashaponMachineListRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// The list is created with the object and has no setter, so protobuf-net appends decoded
    /// machines to it. An empty list writes nothing, and the receiver gets an empty list, not null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GashaponMachine> _gashapon_machine = new global::System.Collections.Generic.List<GashaponMachine>();
    [global::ProtoBuf.ProtoMember(2, Name=@"gashapon_machine", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GashaponMachine> gashapon_machine
    {
      get { return _gashapon_machine; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
