using System.Collections.Generic;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Services
{
    /// <summary>
    /// Carries out the changes handlers make to a player's resources.
    /// A null modifier changes nothing (the gacha passes one for a free or ad pull).
    /// </summary>
    public class UserResourcesService : MonoSingleton<UserResourcesService>
    {
        public void ExcuteModifier(Modifier _modifier)
        {
            if (_modifier == null)
            {
                return;
            }

            _modifier.Excute();
        }

        /// <returns>The change really made: here always the one asked, as a pet owned again adds to its count.</returns>
        public Modifier ExcuteAndGetFinalModifier(Modifier _modifier)
        {
            // _modifier may be null; it is returned unchanged.
            ExcuteModifier(_modifier);

            return _modifier;
        }

        /// <summary>
        /// Gives the amount of what the code names (code / 100000): gold, emeralds or an item (dice, prop, orb).
        /// </summary>
        /// <returns>false for any other code: nothing is given.</returns>
        public bool GiveReward(Packet.UserData _remoteData, Packet.AttributeUnit _remoteAttData, int _code, int _amount)
        {
            Modifier modifier;

            // The kind is code / 100000. For example, 600500 is Gold, and the gold modifier
            // ignores the remaining digits.
            switch ((CodeType)(_code / 100000))
            {
                case CodeType.Gold:
                    modifier = new GoldModifier(_remoteAttData);
                    break;
                case CodeType.Emerald:
                    modifier = new EmeraldModifier(_remoteAttData);
                    break;
                // Dice, props and orbs all live in user_item under their full code.
                case CodeType.Dice:
                case CodeType.Prop:
                case CodeType.Orb:
                    modifier = new ItemModifier(_remoteData);
                    break;
                default:
                    // Pets, roles and every other kind end here: no modifier runs and the player
                    // is unchanged.
                    return false;
            }

            modifier.SetCode(_code);
            modifier.SetAmount(_amount);
            ExcuteModifier(modifier);

            return true;
        }

        /// <summary>
        /// Takes the items a battle used; plain dice (D00xxx) are never used up.
        /// </summary>
        public void ConsumeUsedItems(Packet.UserData _remoteData, List<Packet.UserItem> _usedItems)
        {
            foreach (var _useItem in _usedItems)
            {
                // Plain dice have kind 3 and a thousands part of 0: 300012 is skipped, while
                // 301012 is consumed. ToCodeType throws for an undefined kind, ending the loop
                // after the items already taken.
                if (_useItem.item_code.ToCodeType() == CodeType.Dice && _useItem.item_code % 100000 / 1000 == 0) continue;

                var itemModifier = new ItemModifier(_remoteData);
                itemModifier.SetCode(_useItem.item_code);
                // The amount is negated because ItemModifier adds it.
                itemModifier.SetAmount(-_useItem.item_amount);
                ExcuteModifier(itemModifier);
            }
        }
    }
}
