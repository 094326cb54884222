using System.Collections.Generic;

namespace Assets.OO.Scripts.Network.VirtualServer.Utilities
{
    public static class WeightedRandomizer
    {
        /// <summary>
        /// Creates a new instance of <see cref="WeightedRandomizer{T}"/>.
        /// </summary>
        /// <returns>A new instance of the randomizer.</returns>
        /// <typeparam name="T">The type to return.</typeparam>
        public static WeightedRandomizer<T> From<T>(
            Dictionary<T, int> spawnRate)
        {
            // Non-generic entry point so T is inferred from the dictionary, e.g. From(rates)
            // rather than spelling out WeightedRandomizer<Item>.
            return new WeightedRandomizer<T>(spawnRate);
        }
    }
}
