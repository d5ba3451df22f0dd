/*
 * Pairs a time-scale situation, such as pause or skill activation, with a scale value. The
 * constructor sets both fields, and both stay public and writable.
 */
using UnityEngine;

public class TimeScale {
    public enum Type {
        Basic,                  //通常時の初期値
        Pause,                  //ポーズ
        Resume,                 //ポーズ復帰
        Skill,                  //スキル発動
        LastOne,                //残機ラスト時
    }

    public Type type;           //通常時/ポーズ/ポーズ復帰/スキル発動/残機ラスト時
    public float timeScale = 1f;     //値

    public TimeScale(Type type, float timeScale) {
        this.type = type;
        this.timeScale = timeScale;
    }
}
