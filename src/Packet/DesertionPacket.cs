/*
 * Declares one protobuf-net message contract that carries a single required integer error code,
 * with unknown-field storage through IExtensible.
 */
namespace Packet
{
    using global::System;
    using global::System.Collections.Generic;
    using global::ProtoBuf;

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ServerErrorMessage")]
        public class ServerErrorMessage : global::ProtoBuf.IExtensible
        {
            private int _error_code;
            private global::ProtoBuf.IExtension extensionObject;


            /// <summary>
            /// Required, so an error code of 0 is still written under tag 1.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"error_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int error_code
            {
                get { return _error_code; }
                set { _error_code = value; }
            }
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
}
