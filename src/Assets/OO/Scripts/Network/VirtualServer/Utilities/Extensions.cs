/*
 * Extension helpers for the virtual server: adding an item to a collection and getting it back,
 * deep-copying protobuf objects through a serialize and deserialize round trip, and turning plain
 * integers into several enums. Each enum converter checks the value with Enum.IsDefined first. An
 * undefined value throws ArgumentException rather than producing an unnamed cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.OO.Scripts.Network.VirtualServer.Models;
using ProtoBuf;
using UnityEngine;
using Assets.OO.Scripts.Enumerations;

namespace Assets.OO.Scripts.Network.VirtualServer.Utilities
{
    using Enumerations = Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;

    public static class Extensions
    {
        /// <summary>
        /// Returns the same item it added, so a caller can add an item and keep a reference to it
        /// in one expression.
        /// </summary>
        public static T Push<T>(this ICollection<T> _collection, T _item)
        {
            _collection.Add(_item);

            return _item;
        }

        public static T DeepClone<T>(this T _object) where T : IExtensible
        {
            // The copy is rebuilt from the serialized bytes, so it shares no references with the
            // original. Only members that the protobuf serializer writes survive the round trip.
            byte[] data = ProtoLoader.serializeProtoObject(_object);

            return ProtoLoader.deserializeProtoObject<T>(data);
        }

        public static Enumerations.CodeType ToCodeType(this int _code)
        {
            // Integer division keeps only the digits above the lowest five. For example, 3012345 /
            // 100000 gives 30, which must then be a defined CodeType value.
            int codeTypeNumber = _code / 100000;

            if (Enum.IsDefined(typeof(Enumerations.CodeType), codeTypeNumber) == false)
            {
                throw new ArgumentException();
            }

            return (Enumerations.CodeType)codeTypeNumber;
        }

        public static Enumerations.CoinType ToCoinType(this int _typeNumber)
        {
            Debug.Log((int)_typeNumber);
            if (Enum.IsDefined(typeof(Enumerations.CoinType), _typeNumber) == false)
            {
                throw new ArgumentException();
            }

            return (Enumerations.CoinType)_typeNumber;
        }

        public static Enumerations.CoinType ToCoinType(
            this Enumerations.MachineCurrencyType _machineCurrencyType)
        {
            // Each machine currency value maps to the coin value twice its number, so 3 becomes 6.
            // Odd coin values are never produced by this overload.
            int coinTypeNumber =
                ((int)_machineCurrencyType) * 2;

            if (Enum.IsDefined(typeof(Enumerations.CoinType), coinTypeNumber) == false)
            {
                throw new ArgumentException();
            }

            return (Enumerations.CoinType)coinTypeNumber;
        }

        public static Enumerations.MachineCurrencyType ToMachineCurrencyType(
            this int _machineCurrencyValue)
        {
            if (Enum.IsDefined(typeof(Enumerations.MachineCurrencyType), _machineCurrencyValue) == false)
            {
                throw new ArgumentException();
            }

            return (Enumerations.MachineCurrencyType)_machineCurrencyValue;
        }

        /// <summary>
        /// RewardType and UserPetTakeStatus are unqualified, so they resolve from the imported
        /// namespaces and not from the Enumerations alias.
        /// </summary>
        public static RewardType ToRewardType(this int _rewardType)
        {
            if (Enum.IsDefined(typeof(RewardType), _rewardType) == false)
            {
                throw new ArgumentException();
            }

            return (RewardType)_rewardType;
        }

        public static Enumerations.AskDataType ToAskDataType(this int _askType)
        {
            if (Enum.IsDefined(typeof(Enumerations.AskDataType), _askType) == false)
            {
                throw new ArgumentException();
            }

            return (Enumerations.AskDataType)_askType;
        }

        public static UserPetTakeStatus ToUserPetTakeStatus(this int _takeStatus)
        {
            if (Enum.IsDefined(typeof(UserPetTakeStatus), _takeStatus) == false)
            {
                throw new ArgumentException();
            }

            return (UserPetTakeStatus)_takeStatus;
        }
    }
}
