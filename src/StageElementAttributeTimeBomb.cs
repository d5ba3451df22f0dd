using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 減算ターン属性を継承した、残りターンを加算できるタイムボム
/// </summary>
public class StageElementAttributeTimeBomb : StageElementAttributeSubtractionTurn
{
    /// <summary>
    /// タイムボムに獲得ターンを加算する
    /// </summary>
    /// <param name="addTurn">獲得ターン</param>
    public void AddRemainingTurn(int addTurn)
    {
        // There is no upper cap here, unlike the lower clamp in Countdown.
        Initialize();
        RemainingTurn += addTurn;
    }
}
