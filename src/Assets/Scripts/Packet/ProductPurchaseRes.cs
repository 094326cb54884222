/*
 * Returns a status code and a repeated list of GashaponRes entries, each written as a
 * length-prefixed embedded message under tag 2.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"ProductPurchaseRes")]
    public class ProductPurchaseRes : IExtensible
    {
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }

        /// <summary>
        /// The list is readonly and has only a getter, so decoding appends each entry to it. Zero
        /// entries write nothing, so a reply that carries only a status is just tag 1.
        /// </summary>
        private readonly List<GashaponRes> _gashapon_responses = new List<GashaponRes>();
        [ProtoMember(2, Name = @"gashapon_responses", DataFormat = DataFormat.Default)]
        public List<GashaponRes> gashapon_responses
        {
            get { return _gashapon_responses; }
        }

        /// <summary>
        /// Keeps unknown tags from decoding so that re-serializing this object preserves them.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
