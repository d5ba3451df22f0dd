using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>StageSelectScene and AdvSelectScene.</summary>
	public static class StageSelectScenes
	{
		public static void Register()
		{
			Engine.RegisterScene("StageSelectScene", StageSelectScene);
		}

		static void StageSelectScene()
		{
			Ui.Camera();
			Ui.Canvas();
		}
	}
}
