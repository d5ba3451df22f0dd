using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>AccountTakeoverScene, AdvScene and TutorialScene.</summary>
	public static class TitleFlowScenes
	{
		public static void Register()
		{
		}
	}
}
