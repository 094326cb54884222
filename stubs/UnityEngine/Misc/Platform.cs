// Stands in for the Unity engine's Android bridge and quality settings: there is no Java side here.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
	}

	public sealed class QualitySettings : Object
	{
		public static void IncreaseLevel(bool applyExpensiveChanges) { }
		public static void DecreaseLevel(bool applyExpensiveChanges) { }
	}
}
