/*
 * Holds one attack as it passes from attacker to target: base damage, hit, critical and
 * critical-damage rates, the mods that set the range flags, and result flags that later steps fill
 * in. setMod derives the range flags from the mods and appends the mods to modList. Clone gives a
 * copy whose mod list can change without touching this one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 角色或武器的攻击数据
/// </summary>
public class AtkAttr {

    public int dmg;
    public bool isTrueDmg;
    public bool isCritical;

    public bool vRange; //武器攻击范围
    public bool hRange;
    public bool xRange;

    public bool wasEffective;
    public bool wasGrass;
    public bool hasNoEnemy;
    public bool wasHit;
    public bool wasMissed;

    public List<ModType> modList = new List<ModType>();

    /// <summary>
    /// Defaults apply until setRates is called: 95% hit, 10% critical, critical damage multiplied
    /// by 1.5.
    /// </summary>
    public float hitRate = 0.95f;
    public float criRate = 0.1f;
    public float criDmgRate = 1.5f;
    public float effectiveRate = 1.0f;

    public bool HasRange {
        get { return (vRange || hRange || xRange); }
    }

    public AtkAttr () {
    }

    public void setDmg (int dmg, bool isTrueDmg = false) {
        this.isTrueDmg = isTrueDmg;
        this.dmg = dmg;
    }

    public void setMod (List<ModType> mods) {
        // The three flags are cleared before being rebuilt, but modList is not cleared, so a
        // second call keeps the earlier mods in the list.
        vRange = false;
        hRange = false;
        xRange = false;
        if (mods.Contains (ModType.Virtical)) {
            vRange = true;
        }
        if (mods.Contains (ModType.Horizontal)) {
            hRange = true;
        }
        // Cross sets both the vertical and the horizontal flag.
        if (mods.Contains (ModType.Cross)) {
            vRange = true;
            hRange = true;
        }
        if (mods.Contains (ModType.Xmark)) {
            xRange = true;
        }
        modList.AddRange (mods);
    }

    public void setRates (float hitRate, float criRate, float criDmgRate) {
        this.hitRate = hitRate;
        this.criRate = criRate;
        this.criDmgRate = criDmgRate;
    }

    /// <summary>
    /// AtkAttr克隆
    /// </summary>
    /// <returns>The clone.</returns>
    public AtkAttr Clone () {
        // MemberwiseClone copies the modList reference, so the clone gets its own copy of the list.
        AtkAttr aa = (AtkAttr)this.MemberwiseClone ();
        aa.modList = new List<ModType> (modList);
        return aa;
    }
}
