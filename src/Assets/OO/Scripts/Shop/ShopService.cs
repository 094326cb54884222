/*
 * Singleton shop service with PurchaseProduct overloads that take either a DataCenter product
 * record or a packet product.
 */
using UnityEngine;

namespace Assets.OO.Scripts.Shop
{
    public class ShopService : MonoSingleton<ShopService>
    {
        public void PurchaseProduct(DataCenter.ProductData _productData)
        {

        }

        public void PurchaseProduct(Packet.product _product)
        {

        }
    }
}
