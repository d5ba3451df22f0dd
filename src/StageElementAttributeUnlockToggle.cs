/*
 * Flips the unlock flag and plays the lamp-on or lamp-off sound, except in the BONUS state, where
 * the flag is left unchanged. The current flag is returned either way.
 */
using UnityEngine;

/// <summary>
/// このアトリビュートを持つオブジェクトは、触れるとisLockBase(もしくはそれ派生クラス)の属性を持つすべてのオブジェクトのロック状態をトグルする。
/// 弾の物理演算を実施する前に、どの位置にあるかを確認すれば、ロック解除されているか、されていないかを一瞬で切り替えるギミックを実現できる。
/// </summary>
public class StageElementAttributeUnlockToggle : StageElementAttributeUnlockBase
{

	public bool Toggle()
	{
		if( SingletonMonoBehaviour<SceneGame>.Instance.SceneState != SceneGame.STATE.BONUS ){
			isUnlock = !isUnlock;

            GameSound.SE se = isUnlock ? GameSound.SE.LampOn : GameSound.SE.LampOff;
            GameSound.PlaySE(se);
		}
		return isUnlock;
	}

}
