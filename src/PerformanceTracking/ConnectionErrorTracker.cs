using UnityEngine;

namespace Belsavel.PerformanceTracking {

	/// <summary>
	/// Listens for connection errors to track the number of Connection Errors per Connection Request.
	/// </summary>
	public class ConnectionErrorTracker : MonoBehaviour {
	}
}
