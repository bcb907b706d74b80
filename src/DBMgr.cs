/*
 * Hands out sprites stored in the component's arrays and lists, looked up by index. Single-sprite
 * getters go through tGetSpr, which logs and returns emptySpr for an index out of range. Character
 * and enemy getters return a whole SpriteList array without any check.
 */
using System.Collections.Generic;
using UnityEngine;
using Google2u;

[System.Serializable]
public class SpriteList
{
    public SpriteList(string listName, Sprite[] list) {
        // Appends the sprite count to the label, so "walk" with 4 sprites becomes "walk 4".
        this.listName = listName + " " + list.Length;
        this.List = list;
    }
    public string listName;
    public Sprite[] List;
}


public class DBMgr : SingletonMonoBehaviour<DBMgr> {
    public Sprite assetSprSheet;

    public      Sprite[]            assetSpr;
    public      List<Sprite>        charSprSheet;
    public      List<SpriteList>    charSpr;
    public      List<Sprite>        enemySprSheet;
    public      List<SpriteList>    enemySpr;
    public      Sprite[]            GrassSpr;
    public      Sprite[]            GroundSpr;
    public      Sprite[]            ExitSpr;
    public      Sprite              emptySpr;


	void Start () {

	}


    public Sprite getAssetSpr(int id) {
        return tGetSpr(this.assetSpr, id);
    }

    public Sprite[] getCharSprArray(int id) {
        // Unlike the single-sprite getters, an id outside charSpr throws rather than falling back
        // to emptySpr.
        return this.charSpr[id].List;
    }
    public Sprite[] getEnemySprArray(int id) {
        return this.enemySpr[id].List;
    }


    public Sprite getGrassSpr(int id) {
        return tGetSpr(this.GrassSpr, id);
    }


    public Sprite getGroundSpr(int id) {
        return tGetSpr(this.GroundSpr, id);
    }


    public Sprite getExitImg(int id) {
        return tGetSpr(this.ExitSpr, id);
    }


    public static string getStr(string strID) {
        return string.Empty;
    }


    public Sprite tGetSpr( Sprite[] sprList, int index) {
        // With Length 3, only indexes 0 to 2 pass; 3 or -1 returns emptySpr.
        if (index < 0 || sprList.Length <= index) {
            Debug.Log("wrong sprite index:" + index);
            return this.emptySpr;
        }
        return sprList[index];
    }
}
