/*
 * Changes the emerald count on the attribute object given to the constructor, by the value set
 * through SetAmount. Its result code is 7 * 100000 = 700000.
 */
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;

namespace Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers
{
    /// <summary>
    /// Adds amount (or takes it, when negative) to the player's emeralds.
    /// </summary>
    public class EmeraldModifier : Modifier
    {
        private readonly Packet.AttributeUnit remoteAttData;

        public EmeraldModifier(Packet.AttributeUnit _remoteAttData)
        {
            remoteAttData = _remoteAttData;
        }

        public override void Excute()
        {
            // The change lands on the object the caller holds, and saving it is left to the
            // caller.
            remoteAttData.account_emerald += amount;
        }

        public override int GetResultSnapShotCode()
        {
            return (int)CodeType.Emerald * 100000;
        }
    }
}
