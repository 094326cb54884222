/*
 * Protocol-buffer message for a team: a repeated list of UserPet entries plus four required
 * integers. The same private fields are marked for Unity serialization, so Unity can store the
 * object too, while protobuf-net reaches them through the public properties. The list has only a
 * getter, so decoding appends each pet to the existing list instead of replacing it.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"team")]
  public class team : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Left assignable so Unity can write it; the initializer means pet_list starts non-null on a
    /// freshly constructed object.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<UserPet> _pet_list = new global::System.Collections.Generic.List<UserPet>();
    [global::ProtoBuf.ProtoMember(2, Name=@"pet_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserPet> pet_list
    {
      get { return _pet_list; }
    }
  
    [global::UnityEngine.SerializeField]
    private int _captain;
    /// <summary>
    /// Declared after pet_list but given tag 1; protobuf-net orders its output by tag, so captain
    /// is written before the pets.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"captain", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int captain
    {
      get { return _captain; }
      set { _captain = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _item_code;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"item_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int item_code
    {
      get { return _item_code; }
      set { _item_code = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _dice_code;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"dice_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dice_code
    {
      get { return _dice_code; }
      set { _dice_code = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _bead_code;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"bead_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bead_code
    {
      get { return _bead_code; }
      set { _bead_code = value; }
    }
    [global::UnityEngine.SerializeField]
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
