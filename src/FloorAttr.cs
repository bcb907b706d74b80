/*
 * Holds one dungeon floor's settings: enemy pool with rates, weapon and shield IDs, item rank,
 * elite and boss IDs. setFloorAttr also precomputes itemIDs, the UIDs of every ItemData row at or
 * below the floor's rank, with a parallel isUnknown flag per entry, and getRandomItemIndex picks
 * an index into those lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 層データ.
/// </summary>
public class FloorAttr {
    public string floorName;

    public int floor;
    public List<string> enemyList = new List<string> ();
    public List<float> enemyRate = new List<float> ();
    public int weaponID;
    public int shieldID;
    public int itemRank;
    public string eliteID;
    public bool isMidBoss;
    public string midBossID;
    public bool isBoss;
    public string bossID;

    public float cursedRate;
    public float unknownRate;

    public List<string> itemIDs = new List<string> (); //最詳細資料検索用のItemIDテーブル
    public List<bool> isUnknown = new List<bool> ();

    public bool IsBossOrMidBoss {
        get{ return (isMidBoss || isBoss); }
    }

    public FloorAttr () {
    }

    /// <summary>
    /// 層データ更新
    /// </summary>
    /// <param name="floor">Floor.</param>
    /// <param name="enemyList">Enemy list.</param>
    public void setFloorAttr (int floor, List<string> enemyList, List<float> enemyRate, int weaponID, int shieldID, int itemRank, string eliteEnm) {
        this.floor = floor;

        // The enemy lists are appended to, not replaced, so calling setFloorAttr again on the same
        // object adds to the earlier pool.
        this.enemyList.AddRange (enemyList);
        this.enemyRate.AddRange (enemyRate);
        this.weaponID = weaponID;
        this.shieldID = shieldID;
        this.itemRank = itemRank;
        eliteID = eliteEnm;

        //あらかじめDBを参照して，ItemIDテーブルを作っとく
        itemIDs.Clear ();
        itemIDs.AddRange (Google2u.ItemData.Instance.Rows.Where (x => x._rank <= this.itemRank)
            .Select (x => x._itemUID));

        isUnknown.Clear ();
        // Each item is rolled unknown with probability unknownRate, which must be set before this
        // call; at 0 none are unknown.
        for (int i = 0; i < itemIDs.Count; i++) {
            isUnknown.Add (Random.value < unknownRate);
        }
    }

    public void setBoss (string bossID) {
        isBoss = true;
        this.bossID = bossID;
    }

    public void setMidBoss (string midBossID) {
        isMidBoss = true;
        this.midBossID = midBossID;
    }

    /// <summary>
    /// アイテムルーレットのためのランダムインデックスを返す
    /// </summary>
    /// <returns>The rnd item index.</returns>
    public int getRandomItemIndex () {
        // The int upper bound is exclusive, giving 0..Count-1; with an empty table it returns 0.
        return Random.Range (0, itemIDs.Count);
    }

}
