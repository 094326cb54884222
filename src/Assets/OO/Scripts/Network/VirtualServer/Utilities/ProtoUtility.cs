/*
 * Decodes a buffer by skipping its first four bytes, where VirtualServer leaves the packet type
 * id, and deserializing the rest. A buffer shorter than four bytes gives a negative length, and
 * the allocation throws.
 */
using System;

namespace Assets.OO.Scripts.Network.VirtualServer.Utilities
{
    public static class ProtoUtility
    {
        public static Type Decode<Type>(byte[] _data)
        {
            byte[] dataBits = new byte[_data.Length - 4];

            Array.Copy(_data, 4, dataBits, 0, dataBits.Length);

            return ProtoLoader.deserializeProtoObject<Type>(dataBits);
        }
    }
}
