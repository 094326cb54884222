/*
 * Returns a status code and a repeated list of product records. Both fields carry SerializeField,
 * so Unity can serialize the list along with the rest of the object, and product is itself
 * Serializable.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"ProductListRes")]
    public class ProductListRes : IExtensible
    {
        [SerializeField]
        private int _status_code;

        /// <summary>
        /// The list is initialized here and has only a getter, so decoding appends to the same
        /// list; a reply with no products encodes only tag 1.
        /// </summary>
        [SerializeField]
        private List<product> _product = new List<product>();

        [ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }

        [ProtoMember(2, Name = @"product", DataFormat = DataFormat.Default)]
        public List<product> product
        {
            get { return _product; }
        }

        /// <summary>
        /// Holds fields with unknown tags from decoding so that protobuf-net can write them back
        /// when this object is serialized again.
        /// </summary>
        [SerializeField]
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
