/*
 * Describes one scoring event by when it happened and what caused it, and maps the cause to points
 * and to a special flag. GetPoint looks up a fixed value for each Type. IsSpecialPoint marks Score
 * and every Type from Prison onward.
 */
using System;
using UnityEngine;

/**
 * @brief   ｽｺｱ情報を保持するクラス.
 */
[Serializable]
public class Score
{
    public enum When
    {
        NotSet = -1,

        OnLostLife = 0,
        AttributeBonusScore = 1,

        Other = 100,
    }

    public enum Type
    {
        NotSet = -1,

        Normal = 0,
        Key,
        Score,        
        Skill,
        Death,        
        Bumper,
        TimeBomb,

        Prison,
        Capsule,
        Boss,

        TrophyGold,
        TrophySilver,
        TrophyBronze,
        TrophyLine,

        Key10,
        Key20,
    }

    public When when = When.NotSet;
    public Type type = Type.NotSet;

    public Score(When when, Type type)
    {
        this.when = when;
        this.type = type;
    }

    public  int GetPoint()
    {
        // 3 is the fallback for NotSet and for any value not matched below.
        int point = 3;

        if(type == Type.NotSet)
        {
            point = 3;
        }
        else if(type == Type.Normal)
        {
            point = 100;
        }
        else if(type == Type.Key)
        {
            point = 200;
        }
        else if(type == Type.Score)
        {
            point = 10000;
        }
        else if(type == Type.Skill)
        {
            point = 100;
        }
        else if(type == Type.Death)
        {
            point = 100;
        }
        else if(type == Type.Bumper)
        {
            point = 100;
        }
        else if(type == Type.TimeBomb)
        {
            point = 100;
        }
        else if(type == Type.Prison)
        {
            point = 100000;
        }
        else if(type == Type.Capsule)
        {
            point = 100000;
        }
        else if(type == Type.Boss)
        {
            point = 100000;
        }
        else if(type == Type.TrophyGold)
        {
            point = 100000;
        }
        else if(type == Type.TrophySilver)
        {
            point = 50000;
        }
        else if(type == Type.TrophyBronze)
        {
            point = 10000;
        }
        else if(type == Type.TrophyLine)
        {
            point = 2500;
        }
        else if (type == Type.Key10)
        {
            point = 50000;
        }
        else if(type == Type.Key20)
        {
            point = 150000;
        }

        return point;
    }

    public  bool    IsSpecialPoint()
    {
        bool isSpecial = false;

        // Relies on declaration order. Prison is 7, so Prison, Capsule, Boss, the four trophies,
        // Key10 and Key20 all qualify, while NotSet, Normal, Key, Skill, Death, Bumper and
        // TimeBomb do not. Any type added after Key20 becomes special automatically.
        if ((int)type >= (int)Type.Prison)
        {
            isSpecial = true;
        }
        
        // Score is 2, which is below Prison, so it needs its own check.
        if(type == Type.Score)
        {
            isSpecial = true;
        }

        return isSpecial;
    }
}
