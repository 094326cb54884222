/*
 * Extension helpers: a dictionary lookup with a default, enum conversions that throw
 * ArgumentException on unsupported input, and a reset of a transform's local values to identity.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.OO.Scripts.Enumerations;
using System;

namespace Assets.OO.Scripts.Common.Utilities
{
    public static class Extensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary.TryGetValue(key, out var value))
            {
                return value;
            }
            // A missing key gives default(TValue), such as null or 0, which cannot be told apart
            // from a stored default.
            return default;
        }

        public static RewardType ToRewardType(this BonusType _bonusType)
        {
            switch (_bonusType)
            {
                case BonusType.MoneyBig:
                    return RewardType.Gold;
                case BonusType.Diamond:
                    return RewardType.Emerald;
                case BonusType.Item:
                    return RewardType.Item;
                default:
                    // Only MoneyBig, Diamond and Item map to a reward; any other value throws.
                    throw new System.ArgumentException();
            }
        }

        public static UserPetTakeStatus ToUserPetTakeStatus(this int _takeStatus)
        {
            // Checks the defined enum values first, because a plain cast accepts any int.
            if (!Enum.IsDefined(typeof(UserPetTakeStatus), _takeStatus))
            {
                throw new ArgumentException();
            }

            return (UserPetTakeStatus)_takeStatus;
        }

        public static void Reset(this Transform _transform)
        {
            _transform.localPosition = Vector3.zero;
            _transform.localRotation = Quaternion.identity;
            _transform.localScale = Vector3.one;
        }
    }
}
