// Stands in for the Unity engine's UIBehaviour and BaseRaycaster.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
