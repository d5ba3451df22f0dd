using UnityEngine;

public class CustomBGM {
    
	/* BGM利用可否情報取得用 */
	public const int MUSIC_MAX = 7;				//利用可否を保持して利用BGM数

	/// <summary>
	/// インデックスを元に指定したBGMのタイトルを返却する
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	public static string GetMusicTitleByIndex( int index ) {
		// An index outside 0 to 6 returns an empty title.
		string retStr = string.Empty;

		if( index == 0 ) {
			retStr = "Crow Song";
		} else if( index == 1 ) {
			retStr = "Alchemy";
		} else if( index == 2 ) {
			retStr = "Last Song";
		} else if( index == 3 ) {
			retStr = "Thousand Enemies";
		} else if( index == 4 ) {
			retStr = "Hot Meal";
		} else if( index == 5 ) {
			retStr = "Little Braver";
		} else if( index == 6 ) {
			// The line break and padding lay the title out on two lines.
			retStr = "My Soul,Your Beats!\r\n                     (Gldemo ver.)";
		}

		return retStr;
	}

	/// <summary>
	/// 指定したインデックス用のGameSound.BGMを返却する
	/// </summary>
	/// <returns>
	/// The game sound BGM by index.
	/// </returns>
	/// <param name='index'>
	/// Index.
	/// </param>
	public static GameSound.BGM GetGameSoundBGMByIndex( int index ) {
		// An index outside 0 to 6 falls back to CrowSong.
		GameSound.BGM retBGM = GameSound.BGM.CrowSong;

		if( index == 0 ) {
			retBGM = GameSound.BGM.CrowSong;
		} else if( index == 1 ) {
			retBGM = GameSound.BGM.Alchemy;
		} else if( index == 2 ) {
			retBGM = GameSound.BGM.LastSong;
		} else if( index == 3 ) {
			retBGM = GameSound.BGM.ThousandEnemies;
		} else if( index == 4 ) {
			retBGM = GameSound.BGM.HotMeal;
		} else if( index == 5 ) {
			retBGM = GameSound.BGM.LittleBraver;
		} else if( index == 6 ) {
			retBGM = GameSound.BGM.MyYourGldm;
		}
		
		Debug.Log("CustomBGMIndex:" + index);

		return retBGM;	
	}

	/// <summary>
	/// 使用楽曲か判定する
	/// </summary>
	/// <returns>
	/// The is use music.
	/// </returns>
	/// <param name='index'>
	/// Index.
	/// </param>
	public static bool GetIsUseMusic( LoadResult loadResult, int index ) {
		// The key has the form CBGM_<index>, for example CBGM_3; a missing key or a non-numeric
		// value throws.
		string sIndex = "CBGM_" + index;
		string sUseInformaiton = (string)loadResult.data[ sIndex ];
		
		// Only the value 1 marks a track as usable; any other number means it is not.
		if( int.Parse(sUseInformaiton) == 1 ) {
			return true;
		}
		
		return false;
	}
}
