/*
 * Changes account_gold on the attribute object given to the constructor, by the value set through
 * SetAmount. Its result code is 6 * 100000 = 600000.
 */
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;

namespace Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers
{
    /// <summary>
    /// Adds amount (or takes it, when negative) to the player's gold.
    /// </summary>
    public class GoldModifier : Modifier
    {
        private readonly Packet.AttributeUnit remoteAttData;

        public GoldModifier(Packet.AttributeUnit _remoteAttData)
        {
            remoteAttData = _remoteAttData;
        }

        public override void Excute()
        {
            // ProcessWin sets the amount to twice the ticket. With 200, a balance of 500 becomes
            // 700.
            remoteAttData.account_gold += amount;
        }

        public override int GetResultSnapShotCode()
        {
            return (int)CodeType.Gold * 100000;
        }
    }
}
