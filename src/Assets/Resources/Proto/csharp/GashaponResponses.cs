/*
 * A protobuf-net reply that wraps a status code, a repeated list of GashaponRes results at tag 2
 * and a required new_tutorial_phase integer at tag 3.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"GashaponResponses")]
    public partial class GashaponResponses : IExtensible
    {
        public GashaponResponses() {}
        
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        /// <summary>
        /// Each GashaponRes is written as its own length-prefixed entry under tag 2, in list order.
        /// The list is created once and filled in place during deserialization, so it is never
        /// null.
        /// </summary>
        private readonly List<GashaponRes> _gashapon_responses = new List<GashaponRes>();
        [ProtoMember(2, Name=@"gashapon_responses")]
        public List<GashaponRes> gashapon_responses
        {
            get { return _gashapon_responses; }
        }

        /// <summary>
        /// This value is written even when it is 0, because IsRequired is set.
        /// </summary>
        private int _new_tutorial_phase;
        [ProtoMember(3, IsRequired = true, Name=@"new_tutorial_phase", DataFormat = DataFormat.TwosComplement)]
        public int new_tutorial_phase
        {
            get { return _new_tutorial_phase; }
            set { _new_tutorial_phase = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
