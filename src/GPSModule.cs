/*
 * A location request whose empty body never invokes the supplied callback.
 */
using UnityEngine;

public class GPSModule : MonoBehaviour
{
	public void RequestUserLocation(System.Action<int,float,float> _GetLocationReaction)
	{
	}
}
