/*
 * Picks one key at random, each in proportion to its weight. TakeOne rolls an integer below the
 * sum of all weights, then walks the entries and subtracts each weight until the roll falls inside
 * one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.OO.Scripts.Network.VirtualServer.Utilities
{
    /// <summary>
    /// Takes one key at random, each as likely as its weight.
    /// </summary>
    public class WeightedRandomizer<T>
    {
        private readonly Dictionary<T, int> spawnRate;

        public WeightedRandomizer(Dictionary<T, int> _spawnRate)
        {
            spawnRate = _spawnRate;
        }

        public T TakeOne()
        {
            int roll = UnityEngine.Random.Range(0, spawnRate.Values.Sum());

            foreach (var _spawn in spawnRate)
            {
                // Example: weights {a:2, b:3} sum to 5. A roll of 3 is not below 2, so it drops to
                // 1 and lands in b.
                if (roll < _spawn.Value)
                {
                    return _spawn.Key;
                }

                roll -= _spawn.Value;
            }

            return default(T);
        }
    }
}
