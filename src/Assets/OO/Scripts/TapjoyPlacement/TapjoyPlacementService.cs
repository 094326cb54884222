// Requests the game's Tapjoy placements. The Tapjoy content behind a placement is not here,
// so a request is only written to the log.
using System;
using Assets.OO.Scripts.TapjoyPlacement.Enumerations;
using UnityEngine;

namespace Assets.OO.Scripts.TapjoyPlacement
{
    public class TapjoyPlacementService : MonoSingleton<TapjoyPlacementService>
    {
        public void RequestPlacement(Placement _placement)
        {
            Debug.Log("RequestPlacement: " + _placement);
        }

        public void RequestAllLobbyPlacement()
        {
            foreach (Placement _placement in Enum.GetValues(typeof(Placement)))
            {
                RequestPlacement(_placement);
            }
        }
    }
}
