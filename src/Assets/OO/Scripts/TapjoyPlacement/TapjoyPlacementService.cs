// Stands in for the Tapjoy placement content (ads): the game's placement requests are written to the log,
// and no content is shown.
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
