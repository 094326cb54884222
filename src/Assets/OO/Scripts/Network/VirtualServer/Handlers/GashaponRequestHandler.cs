/*
 * Answers a gashapon request. Initial decodes the request and takes the last remote user and
 * attribute data. Process charges coins for each draw entry, then rolls and grants one result per
 * entry. SaveData writes both data objects back to the player data and to storage, and Response
 * sends the collected results. Process and SaveData use the fields Initial sets, so Initial must
 * run before them.
 */
using System;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class GashaponRequestHandler : Handler
    {
        /// <summary>
        /// The request and response are kept in fields so each step method can read the decoded
        /// request and add to the same reply.
        /// </summary>
        private Packet.GashaponRequest request;
        private Packet.GashaponResponses response;
        
        /// <summary>
        /// Player state taken in Initial. ConsumeResources and ProcessGashaponResult change it, and
        /// SaveData stores it.
        /// </summary>
        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.GashaponRequest>(_data);

            response = new Packet.GashaponResponses();

            Debug.Log(DebugTool.GetAllPropertyValue(request));

            //資料處理
            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();

        }

        private void Validate()
        {
            
        }

        private void Process()
        {
            // Coins for every entry are charged before any result is granted.
            ConsumeResources();
            ProcessGashaponResult();
            //回應的教學進度也記進存檔
            remoteData.tutorial_progress = (int)TutorialProgress.TutorialProgressComplete;
        }

        private void ConsumeResources()
        {
            foreach (var _gashaponReq in request.gashapon_request)
            {
                Modifier consumeModifier;

                // Gold and Emerald map to their modifiers; any other coin type leaves the modifier
                // null and no amount is set.
                switch (_gashaponReq.coin_type.ToCoinType())
                {
                    case CoinType.Gold:
                        consumeModifier = new GoldModifier(remoteAttData);
                        break;
                    case CoinType.Emerald:
                        consumeModifier = new EmeraldModifier(remoteAttData);
                        break;
                    default:
                        consumeModifier = null;
                        break;
                }

                if (consumeModifier != null)
                {
                    // The amount is negated so the modifier subtracts. For example, a Gold entry
                    // with coin_value 300 sets an amount of -300.
                    consumeModifier.SetAmount(-_gashaponReq.coin_value);
                }
                        
                MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(consumeModifier);
            }
        }

        private void ProcessGashaponResult()
        {
            foreach (var _gashaponReq in request.gashapon_request)
            {
                // The roll uses the request-wide gashapon_status, not a per-entry value, so every
                // entry in one request draws with the same status.
                var gashaponCode = MonoSingleton<GashaService>.Instance.GetGashaponResult(request.gashapon_status);
                
                // Rarity and status are sent as 0. The pet stays null unless the result is a pet,
                // and the transform stays empty unless the service returns a different modifier.
                var gashaponRes = new Packet.GashaponRes();
                gashaponRes.gashapon_code = gashaponCode;
                gashaponRes.gashapon_rarity = 0;
                gashaponRes.gashapon_status = 0;
                gashaponRes.gashapon_pet = null;
                gashaponRes.gashapon_transform = new Packet.TransformUnit();

                Modifier modifier;
                
                switch (gashaponCode.ToCodeType())
                {
                    // A pet drawn with Emerald coins is also marked with the EmeraldGacha take
                    // status.
                    case CodeType.Pet:
                        modifier = new PetModifier(remoteData,remoteAttData);
                        modifier.SetCode(gashaponCode);
                        if (_gashaponReq.coin_type.ToCoinType() == CoinType.Emerald)
                        {
                            ((PetModifier) modifier).SetStatus(Enumerations.UserPetTakeStatus.EmeraldGacha);
                        }
                        break;
                    // Items and emeralds are granted with an amount of 1 per draw.
                    case CodeType.Dice:
                    case CodeType.Prop:
                    case CodeType.Orb:
                        modifier = new ItemModifier(remoteData);
                        modifier.SetCode(gashaponCode);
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
                
                // The service can return a modifier other than the one it was given; that case is
                // reported below as a transform.
                var finalModifier = MonoSingleton<UserResourcesService>.Instance.ExcuteAndGetFinalModifier(modifier);

                if (gashaponCode.ToCodeType() == CodeType.Pet)
                {
                    // The pet snapshot is read from the original modifier after it has run.
                    gashaponRes.gashapon_pet = ((PetModifier) modifier).GetResultSnapShot();
                }

                if (!finalModifier.Equals(modifier))
                {
                    // When the final modifier differs, the reply carries the code that the final
                    // modifier produced.
                    gashaponRes.gashapon_transform.article_code = finalModifier.GetResultSnapShotCode();
                }

                response.gashapon_responses.Add(gashaponRes);
            }

        }

        private void SaveData()
        {
            // Stores both objects into the player data first, then persists them through
            // StorageService.
            playerData.SetLastRemoteData(remoteData);
            playerData.SetLastRemoteAttData(remoteAttData);
            
            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            // Sends status 1 together with a fixed new_tutorial_phase value.
            response.status_code = 1;
            response.new_tutorial_phase = 5;
            virtualServer.SendPacket(response);
        }
    }
}
