using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers
{
    /// <summary>
    /// Adds amount (or takes it, when negative) to the player's item of the code.
    /// </summary>
    public class ItemModifier : Modifier
    {
        private readonly Packet.UserData remoteData;

        public ItemModifier(Packet.UserData _remoteData)
        {
            remoteData = _remoteData;
        }

        public override void Excute()
        {
            // An item the player lacks gets a new entry first, so each item code keeps a single
            // entry that later changes add to.
            var userItem = remoteData.user_item.Find(_userItem => _userItem.item_code == code)
                ?? remoteData.user_item.Push(new Packet.UserItem { item_code = code });

            userItem.item_amount += amount;
        }

        public override int GetResultSnapShotCode()
        {
            // Unlike gold and emeralds, the result code is the item's own full code.
            return code;
        }
    }
}
