/*
 * Holds the scene names used for loading and builds numbered stage scene names.
 */
using UnityEngine;

/**
 * @brief   シーン名を定義するクラス.
 */
public static class SceneName
{
    public const string Start = "StartScene";
    public const string Title = "TitleScene";
    public const string Adv = "AdvScene";
    public const string AdvSelect = "AdvSelectScene";
    public const string RecoverPurchase = "RecoverPurchaseScene";
    public const string AccountTakeover = "AccountTakeoverScene";
    public const string StageSelect = "StageSelectScene";
    public const string StageCommon = "StageCommon";
    public const string Tutorial = "TutorialScene";

    public static string Stage(int  stageNumber)
    {
        // The 0000 format pads to at least four digits, so stage 12 gives Stage0012.
        return  "Stage" + stageNumber.ToString("0000");
    }
}
