/*
 * Holds one map tile: ground type, an optional item, an optional enemy and a grass value. The Has
 * and EnemyIs properties read these with null checks, giveDmgToEnemy resolves an attack against
 * the tile, and nextTurn advances the enemy's wait count. Grass on a tile blocks both attacks on
 * its enemy and that enemy's turns.
 */
using UnityEngine;

/// <summary>
/// DangeonMgrで一つのタイルのレーティングを行う
/// </summary>
[System.Serializable]
public class TileAttr {

    public int gnd;
    ItemAttr obj;
    [SerializeField]
    EnemyAttr enm;
    public int grs;

    public bool HasGround {
        // A ground value of -1 or lower means no ground.
        get { return gnd > -1; }
    }

    public bool HasStair {
        get { return gnd == (int)GroundType.stair; }
    }

    public bool HasDoor {
        get { return gnd == (int)GroundType.door; }
    }

    public bool HasPortal {
        get { return gnd == (int)GroundType.portal; }
    }

    /// <summary>
    /// オブジェクト持ってるよ
    /// </summary>
    /// <value><c>true</c> if has object; otherwise, <c>false</c>.</value>
    public bool HasObj {
        // An item whose itemType is none counts as no object.
        get { return obj != null && obj.itemType != ItemType.none; }
    }

    /// <summary>
    /// 敵と遭遇したらtrue
    /// </summary>
    /// <value><c>true</c> if has enemy; otherwise, <c>false</c>.</value>
    public bool EnemyIsAlive {
        get { return enm != null && enm.IsAlive; }
    }

    public bool EnemyIsAggressive {
        get { return enm != null && enm.IsAggressive; }
    }

    public bool EnemyIsBoss {
        get { return enm != null && enm.enmType == EnemyType.Boss; }
    }

    public bool EnemyIsMidBoss {
        get { return enm != null && enm.enmType == EnemyType.MidBoss; }
    }

    public bool EnemyIsElite {
        get { return enm != null && enm.enmType == EnemyType.Elite; }
    }

    /// <summary>
    /// 草ボーボーか否か
    /// </summary>
    /// <value><c>true</c> if has grass; otherwise, <c>false</c>.</value>
    public bool HasGrass {
        get { return grs > 0; }
    }

    public TileAttr () {
    }

    public void setTile (int gnd, ItemAttr obj, EnemyAttr enm, int grs) {
        this.gnd = gnd;
        // Without ground the tile drops any item, enemy and grass passed in.
        if (HasGround) {
            this.obj = obj;
            this.enm = enm;
            this.grs = grs;
        } else {
            this.obj = null;
            this.enm = null;
            this.grs = 0;
        }
    }

    /// <summary>
    /// オブジェクト取る
    /// </summary>
    /// <returns>The game object.</returns>
    public ItemAttr getObj () {
        // Returns null for a none-type item as well as for no item.
        if (!HasObj) {
            return null;
        }
        return obj;
    }

    public void setObj (ItemAttr obj) {
        this.obj = obj;
    }

    /// <summary>
    /// オブジェクト回収
    /// </summary>
    /// <returns>The object.</returns>
    public void removeObj () {
        obj = null;
    }

    /// <summary>
    /// 敵データを取る
    /// </summary>
    /// <returns>The enemy.</returns>
    public EnemyAttr getEnemy () {
        if (enm == null) {
            return null;
        }
        return enm;
    }

    public void setEnemy (EnemyAttr enm) {
        this.enm = enm;
    }

    /// <summary>
    /// 敵データをクリア
    /// </summary>
    public void removeEnemy () {
        enm = null;
    }

    /// <summary>
    /// 敵に与えるダメージの計算をします
    /// </summary>
    /// <returns>The dmg to enemy.</returns>
    /// <param name="atk">Atk.</param>
    public AtkAttr giveDmgToEnemy (AtkAttr atk) {
        // Grass is checked first, so an attack into grass never reaches the enemy even if one is
        // there; then a missing or dead enemy; only then the hit roll.
        if (HasGrass) {
            atk.wasGrass = true;
        } else if (!EnemyIsAlive) {
            atk.hasNoEnemy = true;
        } else {
            // A critical is only rolled after a hit, each roll using its own Random.value; hitRate
            // 0.95 and criRate 0.1 give about 9.5% criticals per attack.
            if (Random.value < atk.hitRate) {
                if (Random.value < atk.criRate) {
                    atk.isCritical = true;
                }
                // takeDmg changes and returns the same object, so wasHit is set on the result it
                // gives back.
                atk = enm.takeDmg (atk);
                atk.wasHit = true;
            } else {
                atk.wasMissed = true;
            }
        }
        return atk;
    }

    /// <summary>
    /// 敵に状態異常をかける
    /// </summary>
    /// <param name="bType">B type.</param>
    public void applyBuffToEnemy (BuffType bType, int duration) {
        BuffAttr ba = new BuffAttr ();
        ba.buffType = bType;
        // Every buff applied from a tile has buffVal 2, which the enemy adds to an existing buff
        // of the same type; enm must not be null here.
        ba.buffVal = 2;
        ba.duration = duration;
        enm.applyBuff (ba);
    }

    public bool nextTurn () { //ターン進行
        bool hasTurnActed = false;
        // Enemies under grass or dead do not count down; the return value tells the caller whether
        // this tile's enemy advanced.
        if (!HasGrass && EnemyIsAlive) {
            enm.nextTurn ();
            hasTurnActed = true;
        }
        return hasTurnActed;
    }

}
