/*
 * Maps a stage type number to its Japanese goal text. Types 1 to 5 each get a specific goal. Any
 * other value, including 0, gets the generic "clear it" text.
 */
using UnityEngine;

public class StageRule {
    public static string Text(int stageType) {
    		string text = "クリアせよ";
    		if( stageType == 1 ) {
    			//全てのカギを回収
    			text = "全てのカギを回収せよ";
    		} else if( stageType == 2 ) {
    			//全てのランプを点灯
    			text = "全てのランプを点灯せよ";
    		} else if( stageType == 3 ) {
    			//戦線メンバー救出
    			text = "戦線メンバーを救出せよ";
    		} else if( stageType == 4 ) {
    			//檻を壊す
    			text = "檻を破壊せよ";
    		} else if( stageType == 5 ) {
    			//ボス討伐
    			text = "ボスを討伐せよ";
    		}
    		
    		return text;
    }
    
}
