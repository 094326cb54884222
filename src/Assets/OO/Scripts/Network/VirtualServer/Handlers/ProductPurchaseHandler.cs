/*
 * Handles a product purchase. Initial decodes the request, looks up the product setting by
 * product_sid, and takes the last remote user and attribute data. Process charges the price,
 * grants the product or a package's contents, adds a first-purchase draw, and records the
 * purchase. SaveData writes the data back to the player data and storage, and Response sends the
 * reply with any draw results. The belong value of the product setting decides which grant path
 * runs.
 */
using System;
using Assets.OO.Scripts.Common;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using Assets.OO.Scripts.RemoteConfig;
using UnityEngine;
using Packet;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class ProductPurchaseHandler : Handler
    {
        private Packet.ProductPurchase request;
        private Packet.ProductPurchaseRes response;

        /// <summary>
        /// This is the setting found by product_sid; every Process step reads it.
        /// </summary>
        private Packet.product productSetting;
        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.ProductPurchase>(_data);

            response = new Packet.ProductPurchaseRes();

            Debug.Log("PRODUCT SID = " + request.product_sid);
            productSetting = MonoSingleton<TableService>.Instance.GetProductSetting(request.product_sid);

            //資料處理
            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();
        }

        private void Validate()
        {
            
        }

        private void Process()
        {
            // ProcessFirstPaymentReward must run before ProcessRecord. It checks for an empty
            // purchase history, and recording this purchase first would make that check always
            // fail.
            ProcessPrice();
            ProcessProduct();
            ProcessPackage(productSetting.product_sid);
            ProcessFirstPaymentReward();
            ProcessRecord();
        }

        private void ProcessFirstPaymentReward()
        {
            // Any earlier purchase means no reward; only a user whose purchased_product list is
            // still empty gets the draw.
            if(remoteData.purchased_product.Count > 0 ) return;

            // The rarity comes from remote config as a long and is cast to int. ProcessStarGacha
            // throws unless the value is 4 or 5.
            var rarity = (int)MonoSingleton<RemoteConfigService>.Instance
                .GetConfig(ConfigKeys.FirstPaymentRewardRarity).LongValue;

            ProcessStarGacha(rarity);
        }

        private void ProcessPrice()
        {
            Modifier priceModifier;

            // Only Gold and Emerald prices are charged; any other currency returns with nothing
            // deducted.
            switch (productSetting.currency)
            {
                case Product.ProductCurrencyType.Gold:
                    priceModifier = new GoldModifier(remoteAttData);
                    break;
                case Product.ProductCurrencyType.Emerald:
                    priceModifier = new EmeraldModifier(remoteAttData);
                    break;
                default:
                    return;
            }

            // The price is cast to int and negated so the modifier subtracts.
            priceModifier.SetAmount(-(int)productSetting.price);
            MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(priceModifier);
        }

        private void ProcessRecord()
        {
            remoteData.purchased_product.Add(productSetting);
        }

        private void ProcessProduct()
        {
            // Only products with belong below 0 grant themselves here. Packages (belong 0) go
            // through ProcessPackage, and products with belong above 0 get nothing from either
            // method.
            if(productSetting.belong >= 0) return;
            
            // Dice, Prop and Orb go through ItemModifier with the product's code and amount, and
            // Emerald adds item_amount emeralds. Other code types grant nothing.
            switch (productSetting.item_code.ToCodeType())
            {
                case CodeType.Dice:
                case CodeType.Prop:
                case CodeType.Orb:
                    var itemModifier = new ItemModifier(remoteData);
                    itemModifier.SetCode(productSetting.item_code);
                    itemModifier.SetAmount(productSetting.item_amount);
                        
                    MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(itemModifier);
                    break;
                case CodeType.Emerald:
                    var emeraldModifier = new EmeraldModifier(remoteAttData);
                    emeraldModifier.SetAmount(productSetting.item_amount);
                    
                    MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(emeraldModifier);
                    break;
            }
        }

        /// <summary>
        /// _packageID is the package's product_sid. It is matched against the belong value of each
        /// entry in the package contents list.
        /// </summary>
        private void ProcessPackage(int _packageID)
        {
            if (productSetting.belong != 0) return;

            // When nothing matches, nothing is granted; otherwise the entries are granted in list
            // order.
            var belongProductList = MonoSingleton<TableService>
                .Instance
                .GetVirtualServerResponseSettings()
                .belongProductList
                .product
                .FindAll((_belongProduct) => _belongProduct.belong == _packageID);


            foreach (Packet.product _belongProduct in belongProductList)
            {
                Debug.Log(_belongProduct.item_code + " " + _belongProduct.item_amount);
              
                switch (_belongProduct.item_code.ToCodeType())
                {
                    case CodeType.Dice:
                    case CodeType.Prop:
                    case CodeType.Orb:
                        var itemModifier = new ItemModifier(remoteData);
                        itemModifier.SetCode(_belongProduct.item_code);
                        itemModifier.SetAmount(_belongProduct.item_amount);
                        
                        MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(itemModifier);
                        break;
                    case CodeType.Emerald:
                        var emeraldModifier = new EmeraldModifier(remoteAttData);
                        emeraldModifier.SetAmount(_belongProduct.item_amount);
                        MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(emeraldModifier);
                        break;
                    // Action entries run special handling instead of adding a resource.
                    case CodeType.Action:
                        ProcessAction(_belongProduct.item_code);
                        break;
                }

              
            }
            
          
        }

        private void ProcessAction(int _actionCode)
        {
            // Only this one action code does anything, running a rarity 5 draw; every other code
            // is ignored.
            if (_actionCode == 1300002)
            {
                ProcessStarGacha(5);
                return;
            }
        }


        /// <summary>
        /// Draws one result of the given rarity, grants it through the same modifier path the
        /// gashapon handler uses, and adds it to this reply's gashapon_responses.
        /// </summary>
        private void ProcessStarGacha(int _rarity)
        {
            Debug.Log("ProcessStarGacha" + _rarity);
            int? gachaCode = null;

            if (_rarity == 5)
            {
                gachaCode = MonoSingleton<GashaService>.Instance.Get5StarGashaponResult();
            }
            
            if (_rarity == 4)
            {
                gachaCode = MonoSingleton<GashaService>.Instance.Get4StarGashaponResult();
            }

            // Only rarities 4 and 5 produce a code; for any other value the exception leaves the
            // draw ungranted.
            if (!gachaCode.HasValue)
            {
                throw new ArgumentNullException();
            }
            
            Debug.Log(gachaCode);
            
            var gashaponRes = new Packet.GashaponRes();
            gashaponRes.gashapon_code = gachaCode.Value;
            gashaponRes.gashapon_rarity = 0;
            gashaponRes.gashapon_status = 0;
            gashaponRes.gashapon_pet = null;
            gashaponRes.gashapon_transform = new Packet.TransformUnit();

            Modifier modifier;
                
            switch (gachaCode.Value.ToCodeType())
            {
                case CodeType.Pet:
                    modifier = new PetModifier(remoteData,remoteAttData);
                    modifier.SetCode(gachaCode.Value);
                    break;
                case CodeType.Dice:
                case CodeType.Prop:
                case CodeType.Orb:
                    modifier = new ItemModifier(remoteData);
                    modifier.SetCode(gachaCode.Value);
                    modifier.SetAmount(1);
                    break;
                case CodeType.Emerald:
                    modifier = new EmeraldModifier(remoteAttData);
                    modifier.SetAmount(1);
                    break;
                default:
                    modifier = null;
                    break;
            }
                
            // A final modifier that differs from the original is reported as a transform carrying
            // its resulting code.
            var finalModifier = MonoSingleton<UserResourcesService>.Instance.ExcuteAndGetFinalModifier(modifier);

            if (gachaCode.Value.ToCodeType() == CodeType.Pet)
            {
                // The pet snapshot comes from the original modifier after it has run.
                gashaponRes.gashapon_pet = ((PetModifier) modifier).GetResultSnapShot();
            }

            if (!finalModifier.Equals(modifier))
            {
                gashaponRes.gashapon_transform.article_code = finalModifier.GetResultSnapShotCode();
            }

            response.gashapon_responses.Add(gashaponRes);
        }

        private void SaveData()
        {
            // Storing to the player data keeps the changed state where GetLastRemoteData reads it,
            // and the StorageService calls persist it.
            playerData.SetLastRemoteData(remoteData);
            playerData.SetLastRemoteAttData(remoteAttData);
            
            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            // 回應購買成功
            response.status_code = 1;
            
            virtualServer.SendPacket(response);
        }
    }
}
