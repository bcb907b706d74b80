/*
 * Describes one item or piece of equipment, filled from an ItemDataRow by setItemAttr or from an
 * EqpDataRow by setEqp. It also carries where the item sits (invType and invSlot), its use
 * counters and its mods, and forgeNum adds to attack, defense and ranged attack. While IsUnknown
 * is set, the SprID, name and description accessors show generic placeholders; otherwise names are
 * coloured by mod count through GameMgr.rarityCol.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 道具數據
/// </summary>
[System.Serializable]
public class ItemAttr {

    /// <summary>
    /// Placeholder sprite IDs shown instead of sprID while the item is unknown, chosen by item
    /// type.
    /// </summary>
    private const int unknownWeaponSprID = 112;
    private const int unknownShieldSprID = 144;
    private const int unknownCntnSprID = 86;
    private const int unknownDefaultSprID = 73;

    [SerializeField] public string itemName;

    public int sprID;
    public string itemDes;
    public ItemType itemType;

    public int uidNum;
    public int price;

    public int itemQty;

    //武器
    public EqpType eqpType;
    public int durability;
    public int atk;
    public int rAtk; //遠程時の攻撃力
    public int def;
    public int forgeNum;
    public float modRate;

    public bool IsEquiped;
    public bool IsCursed;
    public bool IsUnknown;

    public InvType invType;
    public List<ItemFx> fxType = new List<ItemFx> ();
    public List<int> fxVal = new List<int> ();
    public List<ModType> modList = new List<ModType> (); //武器のmod

    public int maxModNum = 3;
    /// <summary>
    /// -1 means the item has no slot yet; setInvSlot assigns one.
    /// </summary>
    public int invSlot = -1;

    public int SprID {
        get{ return getSprID (); }
    }

    public ItemAttr () {
    }

    /// <summary>
    /// DBから道具データ截取
    /// (魔剣以外)
    /// </summary>
    /// <param name="idr">Idr.</param>
    public void setItemAttr (Google2u.ItemDataRow idr, int qty = 1) {
        itemName = idr._name [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()];
        itemDes = idr._des [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()];
        uidNum = idr._uidNum;
        sprID = idr._sprID;
        itemType = GameMgr.tStrToEnum<ItemType> (idr._itemType);
        price = idr._price;

        // fxType is appended to, not cleared, so a second call adds the row's effects again.
        for (int i = 0; i < idr._fxType.Count; i++) {
            fxType.Add (GameMgr.tStrToEnum<ItemFx> (idr._fxType [i]));
        }

        fxVal = idr._fxVal;
        itemQty = qty;

        rAtk = idr._rAtk;
    }

    /// <summary>
    /// DBから武器データ截取
    /// </summary>
    /// <param name="edr">Edr.</param>
    public void setEqp (Google2u.EqpDataRow edr) {
        itemName = edr._name [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()];
        itemDes = edr._des [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()];
        sprID = edr._sprID;
        itemType = ItemType.eqp;
        eqpType = GameMgr.tStrToEnum<EqpType> (edr._eqpType);
        durability = edr._durability;
        atk = edr._atk;
        def = edr._def;
        rAtk = edr._rAtk;
        // The forge bonus comes from GameMgr.tWeightedIndex over four weights and is added to atk,
        // def and rAtk by the getters.
        forgeNum = GameMgr.tWeightedIndex (new List<float> { 40, 40, 15, 5 }, 0);

        // A cursed item gets forgeNum -1, lowering its attack and defense by one; IsCursed must
        // already be set before setEqp for this to apply.
        if (IsCursed) { //武器が魔剣の場合
            forgeNum = -1;
        }

        modRate = edr._modRate;
        modList.Clear ();
        for (int i = 0; i < edr._mod.Count; i++) {
            modList.Add (GameMgr.tStrToEnum<ModType> (edr._mod [i]));
        }
    }

    /// <summary>
    /// フィールド情報のセット（外部）
    /// </summary>
    /// <param name="slot">Slot.</param>
    /// <param name="invType">Holder.</param>
    public void setInvSlot (int slot, InvType invType = InvType.inv) {
        // Defaults to the main inventory; CntnAttr passes InvType.cntn when storing into a
        // container.
        this.invType = invType;
        invSlot = slot;
    }


    /// <summary>
    /// 装備しているインベントリ上のIndex番号を返す
    /// </summary>
    /// <returns>The inv slot.</returns>
    public int getInvSlot () {
        return invSlot;
    }

    /// <summary>
    /// 消耗アイテム
    /// </summary>
    /// <param name="num">Number.</param>
    public int cnsmItem (int num = 1) {
        // Quantity never goes below 0; the remaining count is returned.
        itemQty -= num;
        if (itemQty <= 0) {
            itemQty = 0;
        }
        return itemQty;
    }

    private int getSprID () {
        int sprID = this.sprID;
        if (IsUnknown) {
            switch (itemType) {
            case ItemType.eqp:
                // Unknown equipment shows a weapon or shield placeholder; any eqpType other than
                // Weapon gets the shield one.
                sprID = eqpType == EqpType.Weapon ? unknownWeaponSprID : unknownShieldSprID;
                break;

            case ItemType.cntn:
                sprID = unknownCntnSprID;
                break;

            default:
                sprID = unknownDefaultSprID;
                break;
            }
        }
        return sprID;
    }



    /// <summary>
    /// 武器にかかわるパラメータの文字列を返す
    /// </summary>
    /// <returns>The spec string.</returns>
    public string getSpecStr () {

        string pStr = string.Empty;

        // Only weapons and shields have a spec string, and it shows base atk or def without
        // forgeNum; other types return empty.
        switch (eqpType) {
        case EqpType.Weapon:
            pStr = atk.ToString ();
            break;
        
        case EqpType.Shield:
            pStr = def.ToString ();
            break;

        default:
            break;
        }

        return pStr;
    }

    /// <summary>
    /// 耐久度を減らす
    /// </summary>
    /// <returns>The durability.</returns>
    /// <param name="num">Number.</param>
    public int cnsmDurability (int num = 1) {
        durability -= num;
        if (durability <= 0) {
            durability = 0;
        }
        return durability;
    }

    /// <summary>
    /// 耐久度の文字列を返す
    /// </summary>
    /// <returns>The durability string.</returns>
    public string getDurabilityStr () {
        return durability.ToString ();
    }

    /// <summary>
    /// 武器装備中なら，データに記録
    /// </summary>
    /// <param name="isEquiped">If set to <c>true</c> is equiped.</param>
    public void setEqpFlag (bool isEquiped) {
        IsEquiped = isEquiped;
    }

    public string getModStr () {
        string mStr = string.Empty;
        for (int i = 0; i < modList.Count; i++) {
            if (i != 0) {
                mStr += "/";
            }
            // Each mod's display name comes from the ModData row keyed by the enum name, in the
            // current language, joined with '/'.
            Google2u.ModDataRow md = Google2u.ModData.Instance.GetRow(modList[i].ToString());
            mStr += md._name [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()];
        }

        if (modList.Count > 0) {
            // Colour index is mod count minus one, so one mod uses rarityCol[0]; counts past the
            // table's length leave the text uncoloured.
            int crntLen = modList.Count - 1;
            if(crntLen < GameMgr.rarityCol.Length){
                mStr = GameMgr.rarityCol [crntLen] + mStr + "</color>";
            }
        }

        return mStr;
    }

    /// <summary>
    /// modを増やす
    /// </summary>
    /// <param name="mType">M type.</param>
    public void addMod (ModType mType) {
        // Stops at maxModNum (3 by default) and ignores a mod already present.
        if (modList.Count >= maxModNum) {
            return;
        }

        if (!modList.Contains (mType)) {
            modList.Add (mType);
        }
    }

    /// <summary>
    /// modを勘案してdesをリセットにする
    /// </summary>
    public void resetDes () {
        // Rebuilds itemDes as the mod names alone, replacing the earlier description; with no mods
        // it becomes empty.
        string mStr = string.Empty;
        for (int i = 0; i < modList.Count; i++) {
            if (i != 0) {
                mStr += "/";
            }
            Google2u.ModDataRow md = Google2u.ModData.Instance.GetRow(modList[i].ToString());
            mStr += md._name [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()];
        }
        itemDes = mStr;
    }

    /// <summary>
    /// ATK+の値を返す
    /// </summary>
    /// <returns>The atk.</returns>
    public int getAtk () {
        // atk 5 with forgeNum 2 gives 7; a cursed item's -1 gives 4.
        return atk + forgeNum;
    }

    public int getDef () {
        return def + forgeNum;
    }

    /// <summary>
    /// modが含まれているかをチェック
    /// </summary>
    /// <returns><c>true</c>, if mod was hased, <c>false</c> otherwise.</returns>
    /// <param name="modType">Mod type.</param>
    public bool hasMod (ModType modType) {
        return modList.Contains (modType);
    }

    /// <summary>
    /// 飛び道具攻撃時の攻撃力
    /// </summary>
    /// <returns>The ranged atk.</returns>
    public int getRangedAtk () {
        // Weapons add melee atk to rAtk and forgeNum; other types use rAtk plus forgeNum only. A
        // weapon with atk 5, rAtk 2, forgeNum 1 gives 8.
        int rAtkVal = rAtk + forgeNum;
        switch (eqpType) {
        case EqpType.Weapon:
            rAtkVal += atk;
            break;

        default:
            break;
        }
        return rAtkVal;
    }


    public string getItemName () {
        string rStr = itemName;
        // Unknown items hide their real name, and the mod colouring applies only to known items.
        if (IsUnknown) {
            switch (itemType) {
            case ItemType.eqp:
                rStr = eqpType == EqpType.Weapon ? "<#0f0>武器?</color>" : "<#0f0>盾?</color>";
                break;

            case ItemType.cntn:
                rStr = "<#0f0>卷心菜?</color>";
                break;

            default:
                rStr = "<#0f0>" + SingletonMonoBehaviour<DngnMgr>.Instance.getUnknonwItemName (uidNum) + "杂草</color>"; 
                break;
            }

        } else if (modList.Count > 0) {
            int crntLen = modList.Count - 1;
            if(crntLen < GameMgr.rarityCol.Length){
                rStr = GameMgr.rarityCol [crntLen] + rStr + "</color>";
            }
        }

        return rStr;
    }

    public string getItemDes () {
        string rStr = itemDes;

        // Mod names go in front of the stored description, but for an unknown item the placeholder
        // replaces all of it.
        if (modList.Count > 0) {
            rStr = getModStr () + " " + rStr;
        }

        if (IsUnknown) {
            switch (itemType) {
            case ItemType.eqp:
                rStr = eqpType == EqpType.Weapon ? "<#0f0>似乎是把武器" : "<#0f0>貌似是块盾";
                break;

            case ItemType.cntn:
                rStr = "<#0f0>里面有一块空间";
                break;

            default:
                rStr = "<#0f0>似乎有什么效果...";
                break;
            }
        }

        return rStr;
    }

    public string getItemInfoStr () {
        // Joins display name and description, so unknown items show both placeholders.
        return string.Format ("{0} : {1}", getItemName (), getItemDes ());
    }
}
