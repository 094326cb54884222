/*
 * Protobuf-net message for a cleared bonus stage: a required int bonus_stage_id under tag 1 and a
 * repeated list of UserReward messages under tag 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"ClearBonusStage")]
  public class ClearBonusStage : IExtensible
  {
        private int _bonus_stage_id;
    [ProtoMember(1, IsRequired = true, Name=@"bonus_stage_id", DataFormat = DataFormat.TwosComplement)]
    public int bonus_stage_id
    {
      get { return _bonus_stage_id; }
      set { _bonus_stage_id = value; }
    }
    /// <summary>
    /// The list is created up front and has no setter, so protobuf-net appends decoded items into
    /// it and callers fill it with Add. An empty list writes nothing.
    /// </summary>
    private readonly List<Packet.UserReward> _rewards_list = new List<Packet.UserReward>();
    [ProtoMember(2, Name=@"rewards_list", DataFormat = DataFormat.Default)]
    public List<Packet.UserReward> rewards_list
    {
      get { return _rewards_list; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
