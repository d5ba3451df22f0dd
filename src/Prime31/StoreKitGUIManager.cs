using UnityEngine;


namespace Prime31
{
	/// <summary>
	/// Declares no members, so it behaves exactly like its MonoBehaviourGUI base.
	/// </summary>
	public class StoreKitGUIManager : MonoBehaviourGUI
	{
	}
}
