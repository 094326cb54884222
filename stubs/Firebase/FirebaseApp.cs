// Stands in for the Firebase Unity SDK's app core (Firebase.App): FirebaseApp and its dependency check.
// Here the check always answers that every dependency is available.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available
	}

	public sealed class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}
