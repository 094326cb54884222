/*
 * Handler subclass with no members of its own beyond the inherited base fields.
 */
namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class ProgressLogReqHandler : Handler
    {
        
    }
}
