using UnityEngine;

/// <summary>
/// このアトリビュートを持つオブジェクトは、触れるとisLockBase(もしくはそれ派生クラス)の属性を持つすべてのオブジェクトのロックを解除する。
/// そのため、複数持っていても意味がない。
/// </summary>
public class StageElementAttributeUnlockKey : StageElementAttributeUnlockBase
{
}
