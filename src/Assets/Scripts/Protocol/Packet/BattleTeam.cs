/*
 * Describes a battle team as a protobuf-net message: a 64-bit user_id under tag 1 and five
 * required strings, captain and pet1 to pet4, under tags 2 to 6. Each property only wraps its
 * private field, and the extension object keeps unknown wire fields across a read and a write.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"BattleTeam")]
  public class BattleTeam : IExtensible
  {
        private long _user_id;
    [ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
    public long user_id
    {
      get { return _user_id; }
      set { _user_id = value; }
    }
        private string _captain;
    [ProtoMember(2, IsRequired = true, Name=@"captain", DataFormat = DataFormat.Default)]
    public string captain
    {
      get { return _captain; }
      set { _captain = value; }
    }
        /// <summary>
        /// The four pet slots are separate fields rather than a list, so the schema fixes the team
        /// size. The slots are plain strings, and nothing here checks their content.
        /// </summary>
        private string _pet1;
    [ProtoMember(3, IsRequired = true, Name=@"pet1", DataFormat = DataFormat.Default)]
    public string pet1
    {
      get { return _pet1; }
      set { _pet1 = value; }
    }
        private string _pet2;
    [ProtoMember(4, IsRequired = true, Name=@"pet2", DataFormat = DataFormat.Default)]
    public string pet2
    {
      get { return _pet2; }
      set { _pet2 = value; }
    }
        private string _pet3;
    [ProtoMember(5, IsRequired = true, Name=@"pet3", DataFormat = DataFormat.Default)]
    public string pet3
    {
      get { return _pet3; }
      set { _pet3 = value; }
    }
        private string _pet4;
    [ProtoMember(6, IsRequired = true, Name=@"pet4", DataFormat = DataFormat.Default)]
    public string pet4
    {
      get { return _pet4; }
      set { _pet4 = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
