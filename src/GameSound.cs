/*
 * Maps the BGM and SE enum values to audio clip names and forwards play requests to SoundManager.
 * SoundManager calls GetAudioClipName at startup to register every name as a dictionary key, then
 * plays clips by those names. A sound therefore needs an enum value, a case in the matching
 * switch, and registration in SoundManager.
 */
using UnityEngine;

/// <summary>
/// ゲーム中で設定された音声を呼びだすときはこのスクリプトのメソッドを利用して下さい。
/// </summary>
public class GameSound
{
    /// <summary>
    /// BGM values are registered one by one in SoundManager's setup, so a new value needs a case in
    /// GetAudioClipName and its own registration line there, or PlayBGM reports it as unregistered.
    /// </summary>
    public enum BGM
    {
        Title,
        Stage1,
        Stage2,
        Stage3,
        StageSave,
        StageHard,
        StageBoss,
        Fever,

        Select,

        CrowSong,
        Alchemy,
        LastSong,
        ThousandEnemies,
        HotMeal,
        LittleBraver,
        MyYourGldm
    }

    /// <summary>
    /// SoundManager registers SE values by casting each integer from 0 up to Max, so values must
    /// stay unnumbered and contiguous with Max last; anything placed after Max is never registered.
    /// </summary>
    public enum SE
    {
        Decide,

        Cancel,
        Tap,
        Test,
        BulletRecover,
        SkillRecover,
        Warp,
        SkillExecute,
        Dynamite,
        BulletShot,
        DestoryLineHitBullet,
        TrophyGet,

        /// <summary> ボーナスゾーン通過 </summary>
        BonusZonePass,

        /// <summary> バンパー </summary>
        Bumper,

        /// <summary> 押したとき枠が点灯 </summary>
        StageFrame,

        LampOn,
        LampOff,

        /// <summary> 死亡したとき </summary>
        Death,

        /// <summary> 見えなくする針にタッチ </summary>
        HideSwitch,

        /// <summary> スライムダメージ時 </summary>
        Slime,

        /// <summary> 氷やられそう </summary>
        IceMax,

        /// <summary> 氷死亡時 </summary>
        IceCrash,

        /// <summary> 色付きブロック発動時 </summary>
        BlockGeneric,

        /// <summary> 炎の弾射出時 </summary>
        FlameBulletShot,

        /// <summary> 玉音『ジャラッ』 </summary>
        ResultRoll,

        /// <summary> 玉音『ジャンッ』 </summary>
        ResultCymbal,

        /// <summary> 牢屋が落ちてきたとき </summary>
        PrisonHit,

        /// <summary> キャラがブロックに当たったとき </summary>
        CharHit,

        /// <summary> スキル着弾時 </summary>
        SkillHit,

        /// <summary> 星評価成功 </summary>
        ResultSuccess,

        /// <summary> 方向転換パネル </summary>
        ChangeDirPanel,

        /// <summary> 加速パネル </summary>
        AccelPanel,

        CharChangePhase,

        /// <summary> 星評価失敗 </summary>
        ResultFailed,


        /// <summary>
        /// Count sentinel rather than a sound: it has no case below, so it maps to string.Empty.
        /// </summary>
        Max
    }

    /// <summary>
    /// Every name returned must be distinct across both enums, because SoundManager adds them all
    /// as keys of one dictionary and Dictionary.Add throws on a repeated key.
    /// </summary>
    public static string GetAudioClipName(SE se)
    {
        switch (se)
        {
            case SE.Decide:
                return "decide";

            case SE.Cancel:
                return "cancel";

            case SE.Tap:
                return "tap";

            case SE.Test:
                return "highspeed-movement1";

            case SE.BulletRecover:
                return "kira2";

            case SE.SkillRecover:
                return "decision21_kai";

            case SE.Warp:
                return "stupid1_kai";

            case SE.SkillExecute:
                return "shakin1";

            case SE.Dynamite:
                return "cannon1";

            case SE.BulletShot:
                return "knocking_a_wall_kai2";

            case SE.DestoryLineHitBullet:
                return "electricity1_kai3";

            case SE.TrophyGet:
                return "trumpet1";

            case SE.BonusZonePass:
                return "coin03";

            case SE.Bumper:
                return "Hit03-1_kai";

            case SE.StageFrame:
                return "cursor1_kai";

            case SE.LampOn:
                return "decision17_kai";

            case SE.LampOff:
                return "select08";

            case SE.Death:
                return "tin1_kai";

            case SE.HideSwitch:
                return "switch1_kai";

            case SE.Slime:
                return "cancel1";

            case SE.IceMax:
                return "glass-crack1";

            case SE.IceCrash:
                return "glass-break4";

            case SE.BlockGeneric:
                return "cursor4_kai";

            case SE.FlameBulletShot:
                return "fire4_kai";

            case SE.ResultRoll:
                return "tympani-roll1_kai3";

            case SE.ResultCymbal:
                return "roll-finish1_kai";

            case SE.PrisonHit:
                return "flying_pan_kai";

            case SE.CharHit:
                return "punch-high1";

            case SE.SkillHit:
                return "electricity1_kai3_kai2";

            case SE.ResultSuccess:
                return "Phrase03-1_kai";

            case SE.ChangeDirPanel:
                return "Accent17-1_kai";

            case SE.AccelPanel:
                return "Wind-Synthetic01-1_kai";
                
            case SE.CharChangePhase:
                return "punch-high2";

            case SE.ResultFailed:
                return "Phrase04-1_kai";
        }

        // Reached for Max or any value without a case; the empty name is not registered, so
        // playing it logs an error in SoundManager and plays nothing.
        return string.Empty;
    }
    /// <summary>
    /// A channel of -1 lets SoundManager take the next of its ten SE sources in turn; any other
    /// value is used directly as the source index, so it must be 0 to 9.
    /// </summary>
    public static void PlaySE(SE se, int channel = -1)
    {
        SoundManager.Instance.PlaySE(GetAudioClipName(se), channel);
    }
    public static string GetAudioClipName(BGM bgm)
    {
        switch (bgm)
        {
            case BGM.Title:
                return "title125";
            case BGM.Stage1:
                return "stage104";
            case BGM.Stage2:
                return "stage106";
            case BGM.Stage3:
                return "stage118";
            case BGM.StageSave:
                return "stagesave114";
            case BGM.StageHard:
                return "stagehard110";
            case BGM.StageBoss:
                return "stageboss121";
            case BGM.Fever:
                return "fever";

            case BGM.Select:
                return "select105";

            case BGM.CrowSong:
                return "Crow";
            case BGM.Alchemy:
                return "Alchemy";
            case BGM.LastSong:
                return "Last";
            case BGM.ThousandEnemies:
                return "Thousand";
            case BGM.HotMeal:
                return "Hot";
            case BGM.LittleBraver:
                return "Little";
            case BGM.MyYourGldm:
                return "My";
        }

        // Same fallback as the SE overload; an empty name fails the registration check in
        // SoundManager.PlayBGM.
        return string.Empty;
    }
    public static void PlayBGM(BGM bgm)
    {
        // SoundManager skips the request when the same clip is already current and playing;
        // otherwise it crossfades from the current track.
        SoundManager.Instance.PlayBGM(GetAudioClipName(bgm));
    }
}
