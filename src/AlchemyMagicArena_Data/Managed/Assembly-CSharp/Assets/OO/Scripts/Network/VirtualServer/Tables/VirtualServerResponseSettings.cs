using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Tables
{
    /// <summary>
    /// Shop answers of the virtual server (Resources "Tables/VirtualServer/VirtualServerResponseSettings").
    /// belong: below 0 a product sold alone, 0 a package, above 0 part of the package whose product_sid it names.
    /// </summary>
    public class VirtualServerResponseSettings : ScriptableObject
    {
        public Packet.ProductListRes productListRes;
        public Packet.ProductListRes belongProductList;
    }
}
