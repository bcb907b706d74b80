/*
 * Holds one enemy's stats and turn state. setEnemy fills it from an EnemyDataRow, turning family
 * and skill names into enums; takeDmg applies family bonuses, critical damage and defense to an
 * incoming AtkAttr and lowers chp. nextTurn counts cWaitTime down toward zero, where IsAggressive
 * turns true, and resetWaitTime restarts the count. Buffs of the same type merge into one entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵キャラデータ.
/// </summary>
[System.Serializable]
public class EnemyAttr {

    public string enemyName;

    public int sprID;
    public int enemyID;
    public int mhp;
    public int chp;
    public int atk;
    public int def;
    public int exp;
    public int mWaitTime; //行動までのターン数
    public int cWaitTime; //残りターン数．０ならパワーアップ状態

    public EnemySkl startSkl; //遭遇时
    public EnemySkl btlSkl; //战棋
    public EnemySkl endSkl; //死亡时

    public EnemyType enmType;

    public List<FamilyType> familyType = new List<FamilyType> (); //属性

    public List<BuffAttr> buffList = new List<BuffAttr> (); //状態異常リスト

    public bool IsAlive {
        get { return chp > 0; }
    }

    public bool IsAggressive { //敌军是否有威胁
        get { return cWaitTime == 0; }
    }

    public EnemyAttr () {
    }

    public void setEnemy (Google2u.EnemyDataRow edr) {
        enemyID = edr._index;
        sprID = edr._sprID;
        enemyName = edr._name [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()];
        mhp = edr._hp;
        // A new enemy starts at full health.
        chp = mhp;
        atk = edr._atk;
        def = edr._def;
        exp = edr._exp;

        //get family
        for (int i = 0; i < edr._familyType.Count; i++) {
            familyType.Add (GameMgr.tStrToEnum<FamilyType> (edr._familyType [i]));
        }

        mWaitTime = edr._waitTime;
        // The countdown starts at the full wait time, so a fresh enemy is aggressive only when
        // _waitTime is 0.
        cWaitTime = mWaitTime;
        // Empty skill columns leave the skill fields at their default enum value.
        if (edr._startSkl != string.Empty) {
            startSkl = GameMgr.tStrToEnum<EnemySkl> (edr._startSkl);
        }
        if (edr._battleSkl != string.Empty) {
            btlSkl = GameMgr.tStrToEnum<EnemySkl> (edr._battleSkl);
        }
        if (edr._endSkl != string.Empty) {
            endSkl = GameMgr.tStrToEnum<EnemySkl> (edr._endSkl);
        }
    }

    public AtkAttr takeDmg (AtkAttr atk) { //相克伤害

        float enmModRate = 1.0f;
        // Each x-mod whose family the enemy has adds 0.5 to the multiplier, and duplicate mods
        // each count; xPlant and xUndead against a Plant, Undead enemy give 2.0, so 7 damage
        // becomes 14.
        float modReciprocal = 0.5f; //倒数
        for (int i = 0; i < atk.modList.Count; i++) {
            switch (atk.modList [i]) {
            case ModType.xPlant:
                if (familyType.Contains (FamilyType.Plant)) {
                    enmModRate += modReciprocal;
                }
                break;

            case ModType.xAnimal:
                if (familyType.Contains (FamilyType.Animal)) {
                    enmModRate += modReciprocal;
                }
                break;

            case ModType.xInsect:
                if (familyType.Contains (FamilyType.Insect)) {
                    enmModRate += modReciprocal;
                }
                break;

            case ModType.xReptile:
                if (familyType.Contains (FamilyType.Reptile)) {
                    enmModRate += modReciprocal;
                }
                break;

            case ModType.xFloating:
                if (familyType.Contains (FamilyType.Floating)) {
                    enmModRate += modReciprocal;
                }
                break;

            case ModType.xAquatic:
                if (familyType.Contains (FamilyType.Aquatic)) {
                    enmModRate += modReciprocal;
                }
                break;

            case ModType.xElement:
                if (familyType.Contains (FamilyType.Element)) {
                    enmModRate += modReciprocal;
                }
                break;

            case ModType.xUndead:
                if (familyType.Contains (FamilyType.Undead)) {
                    enmModRate += modReciprocal;
                }
                break;

            case ModType.xEvil:
                if (familyType.Contains (FamilyType.Evil)) {
                    enmModRate += modReciprocal;
                }
                break;
            default:
                break;
            }
        }

        // A family bonus replaces the critical multiplier rather than stacking with it, and only
        // effective hits record wasEffective and effectiveRate. CeilToInt rounds up, so a 7-damage
        // critical at 1.5 gives 11.
        if (enmModRate > 1.0f) {
            atk.dmg = Mathf.CeilToInt (atk.dmg * enmModRate);
            atk.wasEffective = true;
            atk.effectiveRate = enmModRate;
        } else if (atk.isCritical) { //相克不会被演算暴击
            atk.dmg = Mathf.CeilToInt (atk.dmg * atk.criDmgRate);
        }

        // True damage skips the defense step; other damage goes through GameMgr.calcDmg with this
        // enemy's def.
        if (atk.isTrueDmg) {
            //そのまま
        } else {
            atk.dmg = GameMgr.calcDmg (atk.dmg, def, 1); //ダメージ計算
        }
        // Health is clamped to 0..mhp, so it never drops below zero or rises above the maximum.
        chp = Mathf.Clamp (chp - atk.dmg, 0, mhp);
        // The same AtkAttr instance is changed in place and returned.
        return atk;
    }

    public int getAtk () {
        return atk; //基礎ダメージ
    }

    /// <summary>
    /// buffをEnemyにかける
    /// </summary>
    /// <param name="ba">Ba.</param>
    public void applyBuff (BuffAttr ba) {
        // A buff type already present only adds buffVal to the existing entry and the new duration
        // is dropped; otherwise the passed object itself is stored.
        BuffAttr bAttr = buffList.Find (x => x.buffType == ba.buffType);
        if (bAttr != null) {
            bAttr.buffVal += ba.buffVal;
        } else {
            buffList.Add (ba);
        }
    }

    /// <summary>
    /// 次ターンになったので，waitTimeを更新
    /// </summary>
    public void nextTurn () {
        // Counts down and stops at 0, so further turns leave the enemy aggressive until
        // resetWaitTime is called.
        cWaitTime--;
        if (cWaitTime <= 0) {
            cWaitTime = 0;
        }
    }

    /// <summary>
    /// wait状態に戻したいときに使う.
    /// </summary>
    public void resetWaitTime (int offset = 0) {
        // offset lengthens or shortens the next wait; mWaitTime 3 with offset -1 gives 2.
        cWaitTime = mWaitTime + offset;
    }

    /// <summary>
    /// アイコン表示用の文字
    /// </summary>
    /// <returns>The wait time string.</returns>
    public string getWaitTimeStr () {
        string rStr = string.Empty;
        // Returns a red marker when cWaitTime is 1 or 0, one step from aggressive or already
        // aggressive; otherwise an empty string.
        if (cWaitTime <= 1) {
            rStr = "<#f00>!!";
        }
        return rStr;
    }
}
