namespace Host
{
	/// <summary>Every scene and Resources prefab the game loads, by the name it loads it under.</summary>
	public static class Scenes
	{
		public static void Register()
		{
			BootScenes.Register();
			TitleFlowScenes.Register();
			StageSelectScenes.Register();
			ShopScenes.Register();
			StageScenes.Register();
		}
	}
}
