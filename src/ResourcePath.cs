/*
 * Central list of resource folder prefixes for sprites, prefabs and audio. Each method returns a
 * constant ending in a slash, so callers append a file name, as in CharacterGameLeftTop() plus a
 * character's file name.
 */
using UnityEngine;

public static class ResourcePath {

	public static string CharacterAdv512() { return "Sprites/Characters/Adv512/"; }
	public static string CharacterGameLeftTop() { return "Sprites/Characters/GameLeftTop/"; }
	public static string CharacterResult() { return "Sprites/Characters/Result/"; }
	public static string CharacterSelectHighScore() { return "Sprites/Characters/SelectHighScore/"; }
	public static string CharacterSelectCharacter() { return "Sprites/Characters/SelectCharacter/"; }
	public static string CharacterSelectCharacterSkill() { return "Sprites/Characters/SelectCharacterSkill/"; }
	public static string CharacterSelectListFrame() { return "Sprites/Characters/SelectListFrame/"; }
	/// <summary>
	/// Returns the same folder as CharacterAdv512, so unlock images and the large character images
	/// are read from one place.
	/// </summary>
	public static string CharacterSelectUnlockCharacter() { return "Sprites/Characters/Adv512/"; }
	public static string ClearTargetType() { return "Sprites/ClearTargetType/"; }
	public static string ContinueIcons() { return "Sprites/ContinueIcons/"; }
	public static string Stars() { return "Sprites/Stars/"; }

	/// <summary>
	/// Effects and the three block folders below hold prefabs rather than sprites.
	/// </summary>
	public static string Effects() { return "Prefabs/Effects/"; }

	public static string PrefabBlockMark() { return "Prefabs/Blocks/Marks/"; }
	public static string PrefabBlockParts() { return "Prefabs/Blocks/Parts/"; }
	public static string PrefabBlockOthers() { return "Prefabs/Blocks/Others/"; }

    public static string PrefabSystem() { return "Prefabs/System/"; }

	public static string BulletShooter() { return "Sprites/BulletShooter/";  }
	public static string ShopGoods() { return "Sprites/ShopGoods/"; }
    public static string AdvTitleBanner() { return "Sprites/AdvTitleBanner/"; }

	/// <summary>
	/// Audios is the parent of the BGM, SE and Voice folders that follow.
	/// </summary>
	public static string Audios() { return "Audios/"; }
	public static string AudioBGM() { return "Audios/BGM/"; }
	public static string AudioSE() { return "Audios/SE/"; }
	public static string AudioVoice() { return "Audios/Voice/"; }
}
