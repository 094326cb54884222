/*
 * Base class for every handler here, holding the server that sends replies and the shared player
 * data.
 */
using Assets.OO.Scripts.Network.VirtualServer.Models;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class Handler
    {
        protected VirtualServer virtualServer;
        protected Models.PlayerData playerData;
    }
}
