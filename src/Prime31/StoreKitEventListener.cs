using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Declares no members, so attaching it adds no behaviour of its own.
	/// </summary>
	public class StoreKitEventListener : MonoBehaviour
	{
	}
}
