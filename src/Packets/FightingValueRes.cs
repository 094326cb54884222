/*
 * Decodes a fighting value reply. It holds a status code, health and action values for the player,
 * a matching pair suffixed mate, and a list of bead statuses. Each scalar is a required varint,
 * and the list is created once and only filled by the decoder.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FightingValueRes")]
  public class FightingValueRes : global::ProtoBuf.IExtensible
  {
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _health_point;
    /// <summary>
    /// The _mate fields mirror this pair field for field: they are numbered 4 and 5, after
    /// health_point and action_value at 2 and 3.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"health_point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int health_point
    {
      get { return _health_point; }
      set { _health_point = value; }
    }
    private int _action_value;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"action_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int action_value
    {
      get { return _action_value; }
      set { _action_value = value; }
    }
    private int _health_point_mate;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"health_point_mate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int health_point_mate
    {
      get { return _health_point_mate; }
      set { _health_point_mate = value; }
    }
    private int _action_value_mate;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"action_value_mate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int action_value_mate
    {
      get { return _action_value_mate; }
      set { _action_value_mate = value; }
    }
    private readonly global::System.Collections.Generic.List<int> _bead_status = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Not marked packed, so protobuf-net writes each bead status with its own tag, and an empty
    /// list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, Name=@"bead_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> bead_status
    {
      // With no setter, callers clear or add to this same list instead of replacing it.
      get { return _bead_status; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
