/*
 * Lazily created singleton that keeps the AdvSelect screen's scroll value between uses. The value
 * starts at 1 and ResetAdvSelectScrollPos sets it back to 1.
 */
using UnityEngine;

public class AdvSelectManager {
	private static AdvSelectManager instance;
	
	/// <summary>
	/// The setter stores any float without clamping.
	/// </summary>
	private float advSelectScrollPos = 1f;				//AdvSelectの画面スクロール値
	
	private AdvSelectManager() {
		
	}
	
	public static AdvSelectManager Instance {
		get {
			if (instance == null) {
				instance = new AdvSelectManager();
			}
			
			return instance;
		}
	}
	
	public float AdvSelectScrollPos {
		get {
			return advSelectScrollPos;
		}
		set {
			advSelectScrollPos = value;
		}
	}
	
	/// <summary>
	/// AdvSelectのスクロール値をリセットする
	/// </summary>
	public void ResetAdvSelectScrollPos() {
		advSelectScrollPos = 1f;
	}
}
