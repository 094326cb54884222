/*
 * Response to a bonus stage clear. It carries a status code, the stage id, the granted rewards as
 * a repeated UserReward list, and a nested AttributeUnit with updated account attributes, all as
 * protobuf-net members.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"ClearBonusStageRes")]
  public class ClearBonusStageRes : IExtensible
  {
        private int _status_code;
    [ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
        private int _bonus_stage_id;
    [ProtoMember(2, IsRequired = true, Name=@"bonus_stage_id", DataFormat = DataFormat.TwosComplement)]
    public int bonus_stage_id
    {
      get { return _bonus_stage_id; }
      set { _bonus_stage_id = value; }
    }
    /// <summary>
    /// This readonly list is filled in place during deserialization. Tag 3 is not required, so an
    /// empty list is left out of the message.
    /// </summary>
    private readonly List<Packet.UserReward> _rewards_list = new List<Packet.UserReward>();
    [ProtoMember(3, Name=@"rewards_list", DataFormat = DataFormat.Default)]
    public List<Packet.UserReward> rewards_list
    {
      get { return _rewards_list; }
    }
        /// <summary>
        /// Required nested message written length-prefixed under tag 4. The field stays null until
        /// it is set or read.
        /// </summary>
        private Packet.AttributeUnit _new_attribute_data;
    [ProtoMember(4, IsRequired = true, Name=@"new_attribute_data", DataFormat = DataFormat.Default)]
    public Packet.AttributeUnit new_attribute_data
    {
      get { return _new_attribute_data; }
      set { _new_attribute_data = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
