/*
 * Stats and levels become attack, defense and the damage of one hit.
 */
using UnityEngine;
using System.Collections;

// The damage rules.
public static class BattleSystem
{
    public static int get_AttackPower(int str, int lv)
    {
        return str * 2 + lv;
    }

    public static int get_DefensePower(int con)
    {
        return con;
    }

    // a hit does at least 1
    public static int get_Damage(int attack, int attackerLv, int defense, int defenderLv)
    {
        // Defense is halved with integer division: attack 20, defense 11, levels 3 and 5 give 20 -
        // 5 + 3 - 5 = 13.
        return Mathf.Max(1, attack - defense / 2 + attackerLv - defenderLv);
    }
}
