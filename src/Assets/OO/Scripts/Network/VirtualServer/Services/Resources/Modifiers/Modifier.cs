namespace Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers
{
    /// <summary>
    /// One change to a player's resources, carried out by UserResourcesService.
    /// </summary>
    public abstract class Modifier
    {
        /// <summary>
        /// Set both before Excute; a value left unset is 0.
        /// </summary>
        protected int code;
        protected int amount;

        public void SetCode(int _code)
        {
            code = _code;
        }

        public void SetAmount(int _amount)
        {
            amount = _amount;
        }

        /// <summary>
        /// Each subclass changes, in place, the packets it was built with.
        /// </summary>
        public abstract void Excute();

        public abstract int GetResultSnapShotCode();
    }
}
