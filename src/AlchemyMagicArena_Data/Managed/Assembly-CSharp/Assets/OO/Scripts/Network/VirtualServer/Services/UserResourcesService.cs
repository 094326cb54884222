using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;

namespace Assets.OO.Scripts.Network.VirtualServer.Services
{
    /// <summary>
    /// Carries out the changes handlers make to a player's resources.
    /// A null modifier changes nothing (the gacha passes one for a gold pull).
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
            ExcuteModifier(_modifier);

            return _modifier;
        }
    }
}
