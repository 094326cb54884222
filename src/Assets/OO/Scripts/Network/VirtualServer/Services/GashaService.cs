using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Services
{
    /// <summary>
    /// Draws gacha pets from the character table.
    /// </summary>
    public class GashaService : MonoSingleton<GashaService>
    {
        /// <summary>
        /// How likely a pet of each rarity is drawn: each rarity half as likely as the one below.
        /// </summary>
        private static readonly Dictionary<int, int> rarityWeights = new Dictionary<int, int>
        {
            { 1, 16 }, { 2, 8 }, { 3, 4 }, { 4, 2 }, { 5, 1 }
        };

        [SerializeField] private TableService tableService;

        public GashaService Initial(TableService _tableService)
        {
            tableService = _tableService;

            return this;
        }

        /// <param name="_gashaponStatus">The machine pulled (its machine_code cut to a byte); every machine draws from the same pets.</param>
        /// <returns>The code of the pet drawn.</returns>
        public int GetGashaponResult(int _gashaponStatus)
        {
            // Pets whose rarity has no weight (outside 1..5) are left out of the draw. With one
            // pet of rarity 1 and one of rarity 5, the odds are 16/17 and 1/17.
            var spawnRate = tableService.GetPetRarities()
                .Where(_pet => rarityWeights.ContainsKey(_pet.Value))
                .ToDictionary(_pet => _pet.Key, _pet => rarityWeights[_pet.Value]);

            // If no pet qualifies, the weights sum to 0 and TakeOne returns 0 rather than a pet
            // code.
            return WeightedRandomizer.From(spawnRate).TakeOne();
        }

        public int? Get5StarGashaponResult()
        {
            return GetPetOfRarity(5);
        }

        public int? Get4StarGashaponResult()
        {
            return GetPetOfRarity(4);
        }

        /// <summary>
        /// Returns null when the table has no pet of that rarity. Otherwise the int Random.Range
        /// excludes its upper bound, so every index from 0 to Count - 1 is equally likely.
        /// </summary>
        private int? GetPetOfRarity(int _rarity)
        {
            var petCodes = tableService.GetPetRarities()
                .Where(_pet => _pet.Value == _rarity)
                .Select(_pet => _pet.Key)
                .ToList();

            if (petCodes.Count == 0)
            {
                return null;
            }

            return petCodes[Random.Range(0, petCodes.Count)];
        }
    }
}
