/*
 * Answers the product list request from the response settings table. Limited products have their
 * remaining count reduced by the user's past purchases, and the package contents list is then
 * appended without that adjustment.
 */
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class ProductListHandler : Handler
    {
        private Packet.ProductListRes response;
        private Packet.ProductListRes belongProductSetting;
        private Packet.UserData remoteData;

        private void Initial(byte[] _data)
        {
            // Both lists come from DeepClone results, and the loop and the append below work on
            // those results.
            response = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().productListRes.DeepClone();
            belongProductSetting = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().belongProductList.DeepClone();
            remoteData = playerData.GetLastRemoteData();
        }

        private void Process()
        {
            foreach (var _product in response.product)
            {
                // Zero or negative limits are left as they are. For example, a limit of 3 with 2
                // matching purchases becomes 1, and with 5 purchases it is clamped to 0.
                if (_product.limit_number > 0)
                {
                    _product.limit_number -= remoteData.purchased_product
                        .Count(_purchasedProduct =>  _purchasedProduct.product_sid == _product.product_sid);
                    
                    _product.limit_number = Mathf.Max(0, _product.limit_number);
                }
            }
            
            response.product.AddRange(belongProductSetting.product);
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
