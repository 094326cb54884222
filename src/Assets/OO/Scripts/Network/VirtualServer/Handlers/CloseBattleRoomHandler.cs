namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class CloseBattleRoomHandler : Handler
    {
        /// <summary>
        /// 配對前取消: 賭注在配對到對手時才收, 不用退還
        /// </summary>
        private void Response()
        {
            // Always succeeds. Nothing in the save changes, so nothing is stored.
            virtualServer.SendPacket(new Packet.CloseBattleRoomRes() { status_code = 1 });
        }
    }
}
