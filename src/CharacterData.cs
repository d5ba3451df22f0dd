/*
 * Holds one playable character's name and stats, built from a per-character rank table. Initialize
 * stores the ID and switches on it to pick a name and three ranks from 1 to 6. InitializeByRank
 * keeps those ranks and converts each one to a stat through its own lookup. Unknown IDs log a
 * warning and fall back to rank 4 for every stat. GetFileName returns the enum member's name.
 */
using UnityEngine;

public class CharacterData {
    /// <summary>
    /// Numbering starts at 1, so default(Id) is 0. That value matches no member and takes the
    /// default branch.
    /// </summary>
    public enum Id {
        Yuri = 1,
        Kanade,
        Otonashi,
        Yui,
        Hinata,
        Naoi,
        Iwasawa,
        Hisako,
        Sekine,
        Irie,
        Shiina,
        Yusa,
        Ooyama,
        Noda,
        Fujimaki,
        Takamatsu,
        Matsushita,
        Tk,
        Takeyama,
        Akame,
		Nyuri
    }

    public string name;
    public int life;
	public int lifeRank;
    public float technique;
	public int techniqueRank;
    public float volume;
	public int volumeRank;
	public int skillId;
	
	/// <summary>
	/// Holds Yuri until Initialize runs. Until then, name is null and the public stat fields are
	/// zero.
	/// </summary>
	private Id charaId = Id.Yuri;

	public Id CharaId {
		get {
			return charaId;
		}
	}

	public void Initialize( Id charaId ) {
		this.charaId = charaId;
		
		InitializeByCharaId();
	}

	private void InitializeByCharaId() {
		
		switch( charaId ) {
			case Id.Yuri:
		        InitializeByRank("ゆり", 4, 5, 3);
				break;
			
			case Id.Kanade:
				InitializeByRank("かなで", 6, 6, 1);
				break;
			
			case Id.Hinata:
				InitializeByRank("日向", 3, 5, 4);
				break;
			
			case Id.Otonashi:
		        InitializeByRank("音無", 4, 4, 4);
				break;
		    
		    case Id.Yui:
				InitializeByRank("ユイ", 4, 6, 2);
				break;
			
			case Id.Naoi:
				InitializeByRank("直井", 6, 4, 3);
				break;
			
			case Id.Iwasawa:
				InitializeByRank("岩沢", 4, 5, 3);
				break;
			
			case Id.Hisako:
		        InitializeByRank("ひさ子", 2, 6, 5);
				break;
		    
		    case Id.Sekine:
				InitializeByRank("関根", 6, 2, 3);
				break;
			
			case Id.Irie:
				InitializeByRank("入江", 5, 5, 2);
				break;
			
			case Id.Shiina:
		        InitializeByRank("椎名", 3, 6, 4);
				break;
		    
		    case Id.Yusa:
				InitializeByRank("遊佐", 6, 4, 2);
				break;
			
			case Id.Ooyama:
				InitializeByRank("大山", 6, 5, 1);
				break;
			
			case Id.Noda:
		        InitializeByRank("野田", 5, 1, 5);
				break;
		    
		    case Id.Fujimaki:
				InitializeByRank("藤巻", 5, 2, 4);
				break;
			
			case Id.Takamatsu:
				InitializeByRank("高松", 5, 3, 4);
				break;
			
			case Id.Matsushita:
		        InitializeByRank("松下", 3, 4, 6);
				break;
		    
		    case Id.Tk:
				InitializeByRank("ＴＫ", 4, 3, 5);
				break;
			
			case Id.Takeyama:
				InitializeByRank("竹山", 4, 6, 3);
				break;
			
			case Id.Akame:
		        InitializeByRank("赤目天使", 6, 6, 1);
				break;
			
			case Id.Nyuri:
		        InitializeByRank("ゆり", 1, 1, 1);
				break;
				
			// The fallback gives life 0, technique 150 and volume 1.
			default:
				Debug.LogWarning("charaIDが範囲外です");
		        InitializeByRank("でふぉ", 4, 4, 4);
				break;
		}
	}

	private void Initialize(string name, int life, float technique, float volume) {
		this.name = name;
		this.life = life;
		this.technique = technique;
		this.volume = volume;
	}

	/// <summary>
	/// Example: ranks 4, 5 and 3 give life 0, technique 200 and volume 0.91.
	/// </summary>
	private void InitializeByRank(string name, int lifeRank, int techniqueRank, int volumeRank) {
		this.lifeRank = lifeRank;
		this.techniqueRank = techniqueRank;
		this.volumeRank = volumeRank;
	
		Initialize(name, CalcLifeByRank(lifeRank), CalcTechniqueByRank(techniqueRank), CalcVolumeByRank(volumeRank));
	}
	
	/// <summary>
	/// Rank 4 is the neutral point at 0. Each rank below it subtracts 1 and each rank above adds 1,
	/// so rank 1 gives -3 and rank 6 gives 2. Any other rank logs a warning and returns 0.
	/// </summary>
	private int CalcLifeByRank(int rank) {
		int li = 0;
		
		switch( rank ) {
			case 1:
				li = -3;
				break;
			
			case 2:
				li = -2;
				break;
			
			case 3:
				li = -1;
				break;
			
			case 4:
				li = 0;
				break;
			
			case 5:
				li = 1;
				break;
			
			case 6:
				li = 2;
				break;
			
			default:
				Debug.LogWarning("rank値が範囲外です");
				li = 0;
				break;
		}
		
		return  li;
	}
	
	/// <summary>
	/// Not linear: rank 1 gives 25 and rank 2 gives 50, then each rank adds 50 up to 250 at rank 6.
	/// A rank outside 1 to 6 logs a warning and returns 250.
	/// </summary>
	private float CalcTechniqueByRank(int rank) {
		float te = 0f;

		switch( rank ) { 
			case 1:
				te = 25f;
				break;
			
			case 2:
				te = 50f;
				break;
			
			case 3:
				te = 100f;
				break;
			
			case 4:
				te = 150f;
				break;
			
			case 5:
				te = 200f;
				break;
			
			case 6:
				te = 250f;
				break;
			
			default:
				Debug.LogWarning("rank値が範囲外です");
				te = 250f;
				break;
		}
		
		return  te;
	}
	
	/// <summary>
	/// A multiplier of 1 at rank 4, stepping about 0.08 per rank from 0.75 at rank 1 to 1.16 at
	/// rank 6. Any other rank logs a warning and returns 1.
	/// </summary>
	private float CalcVolumeByRank(int rank) {
		float vo = 0f;

		switch( rank ) { 
			case 1:
				vo = 0.75f;
				break;
			
			case 2:
				vo = 0.83f;
				break;
			
			case 3:
				vo = 0.91f;
				break;
			
			case 4:
				vo = 1f;
				break;
			
			case 5:
				vo = 1.08f;
				break;
			
			case 6:
				vo = 1.16f;
				break;
			
			default:
				Debug.LogWarning("rank値が範囲外です");
				vo = 1f;
				break;
		}
		
		return  vo;
	}
	

	public string GetFileName() {
		return GetFileName( charaId );
	}

	/// <summary>
	/// Enum.ToString gives the member name, so Id.Tk gives "Tk". A value with no matching member
	/// gives its number as text.
	/// </summary>
	public static string GetFileName(CharacterData.Id charaId) {
		return charaId.ToString();
	}
}
