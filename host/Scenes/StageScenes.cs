using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>StageCommon (stage play) and the additive stage scenes Stage0001....</summary>
	public static class StageScenes
	{
		public static void Register()
		{
		}
	}
}
