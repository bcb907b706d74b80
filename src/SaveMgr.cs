/*
 * Persists game state through the ES2 file API, each value stored under a "file?tag=key" path.
 * Progress rotates through three slot files. A save zeroes the slot's timestamp first and writes
 * the real stamp last, and loading picks the slot with the newest stamp. A separate settings file
 * holds stone counts, the purchase flag, language, volumes, the review flag and the last-seen time
 * used for idle rewards. A continue file holds mid-run player and dungeon state; loading it
 * deletes it, so a run resumes only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System.Linq;


public class SaveMgr : SingletonMonoBehaviour<SaveMgr>
{
    //unixタイムスタンプの始まり
    static System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
    /// <summary>
    /// Upper bound in seconds for the idle time that tGetIdleTime reports; longer absences are
    /// clamped to this value.
    /// </summary>
    public static int maxIdleTime = 28800; //8時間(8*60*60)
    /// <summary>
    /// Idle seconds measured by the most recent checkIdleTime call, already capped at maxIdleTime.
    /// </summary>
    int idleTime;
    int adMoneyIdleTime;
    int adStoneIdleTime;

    /// <summary>
    /// Slot the next safeSave writes to; each save and each loadLatest advance it, wrapping after
    /// the last entry of saveTags.
    /// </summary>
    int crntSlot = 0;
    /// <summary>
    /// One ES2 file per save slot, so the slot count is saveTags.Length; every per-slot helper
    /// indexes this array with its slot argument.
    /// </summary>
    string[] saveTags = { "save00", "save01", "save02" };
    /// <summary>
    /// Settings file shared by all slots: stones, purchase flag, language, volumes, review flag and
    /// the idle-time reference stamp.
    /// </summary>
    string settingSaveTag = "save04";
    /// <summary>
    /// Holds a run in progress; hasContinueData checks it and loadContinueData deletes it after
    /// reading.
    /// </summary>
    string continueDataTag = "temp01";

    Coroutine cSaveAllData;
    Coroutine cLoadAllData;

    /// <summary>
    /// True from the start of saveAllData until its final step, so safeSave refuses to start a
    /// second save over a running one.
    /// </summary>
    bool nowSaving = false;

    /// <summary>
    /// Cached copy of the stored review flag, refreshed by getReviewFlag and saveReviewFlag.
    /// </summary>
    [SerializeField] bool isReviewed = false;

    public bool safeSave()
    {
        // A save already in flight means the request is dropped and the caller gets false, not
        // queued.
        if(nowSaving)
        {
            return false;
        } else
        {
            // The coroutine only starts here and finishes over later frames; advancing the slot
            // right after means consecutive saves rotate 0, 1, 2, 0.
            cSaveAllData = StartCoroutine(saveAllData(crntSlot));
            tChangeSlot();
            return true;
        }

    }

    public void loadLatest()
    {
        //スロット数だけループして、一番最後の更新日時のスロットをロード
        int latestSlot = 0;
        // Starting at 0 with a strict comparison means slots with no stamp or a zeroed stamp never
        // win; if every slot reads 0, slot 0 is loaded.
        long latestTime = 0;
        long crntTime = 0;
        // Example: stamps of 500, 900 and 700 select slot 1, and crntSlot ends at 2, so the next
        // save goes to slot 2.
        for(int i = 0; i < saveTags.Length; i++)
        {
            crntTime = tGetTimeStamp(i);
            if(latestTime < crntTime)
            {
                latestTime = crntTime;
                latestSlot = i;
            }
        }
        cLoadAllData = StartCoroutine(loadAllData(latestSlot));
        crntSlot = latestSlot;
        tChangeSlot(); //最後に保存したスロットがcrntの次のスロットまで来ているので、ここでもう一度チェンジ
    }


    /*
     * 全ての必要データを保存しておく
     */
    IEnumerator saveAllData(int slot)
    {
        // Raised before any write so safeSave stays blocked for the whole multi-frame save.
        nowSaving = true;
        float duration = Time.realtimeSinceStartup;

        //タイムスタンプを初期化
        tInitTimeStamp(slot);

        //購入状況の保存（1回だけ呼べばいい）
        saveIAPdata();

        // Each helper is yielded as a nested Unity coroutine and yields once itself, so every
        // value is written on a separate frame.
        yield return tSaveArray<int>(slot, "charFlag", SingletonMonoBehaviour<PlayerMgr>.Instance.charFlag); 
        yield return tSaveArray<int>(slot, "dngnUnlockFlgs", SingletonMonoBehaviour<DngnMgr>.Instance.dngnUnlockFlgs); 
        yield return tSaveData<int>(slot, "playTime", SingletonMonoBehaviour<PlayerMgr>.Instance.playTime); 

        // Updates idleTime from the stored reference and then overwrites that reference with the
        // current time, so each save restarts the idle clock.
        checkIdleTime();

        yield return null;
        // The real stamp is written only after every value; a save cut off midway leaves the stamp
        // at 0, and loadLatest then skips that slot.
        tSaveTimeStamp(slot);
        duration = Time.realtimeSinceStartup - duration;
        nowSaving = false;
    }
    IEnumerator loadAllData(int slot = 0)
    {
        float duration = Time.realtimeSinceStartup;

        //購入状況をまずロードしてボーナスが適用されるようにする
        loadIAPdata();

        // Arrays are filled in place, so the manager's existing array references stay valid.
        yield return tLoadArray<int>(slot, "charFlag", SingletonMonoBehaviour<PlayerMgr>.Instance.charFlag);
        yield return tLoadArray<int>(slot, "dngnUnlockFlgs", SingletonMonoBehaviour<DngnMgr>.Instance.dngnUnlockFlgs);
        // tLoadData runs and assigns at once; yielding its bool only waits one frame before the
        // next step.
        yield return tLoadData<int>(slot, "playTime", out SingletonMonoBehaviour<PlayerMgr>.Instance.playTime, 0);

        duration = Time.realtimeSinceStartup - duration;
        yield return null;

        // Raised only after every value is assigned, so code watching this property reads complete
        // data.
        SingletonMonoBehaviour<GameMgr>.Instance.isLoaded.Value = true;
    }

    public void deleteSaveData(int slot)
    {
        // Any index outside 0 to saveTags.Length-1 is logged and ignored, so nothing is deleted.
        if(slot < 0 || saveTags.Length <= slot)
        {
            Debug.Log("wrong slot:" + slot);
            return;
        }
        Debug.Log("delete slot:" + slot);
        ES2.Delete(saveTags[slot]);
    }

    public void deleteAllSaveData()
    {
        for(int i = 0; i < saveTags.Length; i++)
        {
            deleteSaveData(i);
        }
        // Also removes the shared settings file and the continue file, wiping purchases, language,
        // volumes and idle stamp too.
        ES2.Delete(settingSaveTag);
        deleteContinueData();
    }

    //--------------------------------------------------------------

    public void saveContinueData()
    {
        // Each value goes to its own tag inside the continue file; loadContinueData reads the same
        // tag names back.
        this.tSaveCommonData<int>(continueDataTag, "crntLv", SingletonMonoBehaviour<PlayerMgr>.Instance.crntLv);
        this.tSaveCommonData<int>(continueDataTag, "crntExp", SingletonMonoBehaviour<PlayerMgr>.Instance.crntExp);
        this.tSaveCommonData<int>(continueDataTag, "chp", SingletonMonoBehaviour<PlayerMgr>.Instance.chp);
        this.tSaveCommonData<int>(continueDataTag, "cHunger", SingletonMonoBehaviour<PlayerMgr>.Instance.cHunger);
        tSaveItemList();
        this.tSaveCommonData<int>(continueDataTag, "crntDngnID", SingletonMonoBehaviour<DngnMgr>.Instance.crntDngnID);
        this.tSaveCommonData<int>(continueDataTag, "crntCharID", SingletonMonoBehaviour<PlayerMgr>.Instance.crntCharID);
        this.tSaveCommonData<int>(continueDataTag, "crntFloorNum", SingletonMonoBehaviour<DngnMgr>.Instance.crntFloorNum);
        this.tSaveCommonData<int>(continueDataTag, "crntDoorNum", SingletonMonoBehaviour<DngnMgr>.Instance.crntDoorNum);
        this.tSaveCommonData<int>(continueDataTag, "enemyTotal", SingletonMonoBehaviour<DngnMgr>.Instance.enemyTotal);
        this.tSaveCommonData<int>(continueDataTag, "eliteTotal", SingletonMonoBehaviour<DngnMgr>.Instance.eliteTotal);
        this.tSaveCommonData<int>(continueDataTag, "bossTotal", SingletonMonoBehaviour<DngnMgr>.Instance.bossTotal);
        this.tSaveCommonData<int>(continueDataTag, "cGrassNum", SingletonMonoBehaviour<PlayerMgr>.Instance.cGrassNum);
        this.tSaveCommonData<int>(continueDataTag, "turnNum", SingletonMonoBehaviour<DngnMgr>.Instance.turnNum);
        this.tSaveCommonList<bool>(continueDataTag, "isUnknownItem", SingletonMonoBehaviour<DngnMgr>.Instance.isUnknownItem);
        this.tSaveCommonList<string>(continueDataTag, "unknownName", SingletonMonoBehaviour<DngnMgr>.Instance.unknownName);
    }

    public void loadContinueData()
    {
        // Missing tags fall back to the literal default, level 1, hp 1, hunger 1 and floor 1 here,
        // so a partial file still yields a usable player.
        this.tLoadCommonData<int>(continueDataTag, "crntLv", out SingletonMonoBehaviour<PlayerMgr>.Instance.crntLv, 1);
        this.tLoadCommonData<int>(continueDataTag, "crntExp", out SingletonMonoBehaviour<PlayerMgr>.Instance.crntExp, 0);
        this.tLoadCommonData<int>(continueDataTag, "chp", out SingletonMonoBehaviour<PlayerMgr>.Instance.chp, 1);
        this.tLoadCommonData<int>(continueDataTag, "cHunger", out SingletonMonoBehaviour<PlayerMgr>.Instance.cHunger, 1);
        tLoadItemList();
        this.tLoadCommonData<int>(continueDataTag, "crntDngnID", out SingletonMonoBehaviour<DngnMgr>.Instance.crntDngnID, 0);
        this.tLoadCommonData<int>(continueDataTag, "crntCharID", out SingletonMonoBehaviour<PlayerMgr>.Instance.crntCharID, 0);
        this.tLoadCommonData<int>(continueDataTag, "crntFloorNum", out SingletonMonoBehaviour<DngnMgr>.Instance.crntFloorNum, 1);
        this.tLoadCommonData<int>(continueDataTag, "crntDoorNum", out SingletonMonoBehaviour<DngnMgr>.Instance.crntDoorNum, 0);
        this.tLoadCommonData<int>(continueDataTag, "enemyTotal", out SingletonMonoBehaviour<DngnMgr>.Instance.enemyTotal, 0);
        this.tLoadCommonData<int>(continueDataTag, "eliteTotal", out SingletonMonoBehaviour<DngnMgr>.Instance.eliteTotal, 0);
        this.tLoadCommonData<int>(continueDataTag, "bossTotal", out SingletonMonoBehaviour<DngnMgr>.Instance.bossTotal, 0);
        this.tLoadCommonData<int>(continueDataTag, "cGrassNum", out SingletonMonoBehaviour<PlayerMgr>.Instance.cGrassNum, 0);
        this.tLoadCommonData<int>(continueDataTag, "turnNum", out SingletonMonoBehaviour<DngnMgr>.Instance.turnNum, 0);
        this.tLoadCommonList<bool>(continueDataTag, "isUnknownItem", SingletonMonoBehaviour<DngnMgr>.Instance.isUnknownItem);
        this.tLoadCommonList<string>(continueDataTag, "unknownName", SingletonMonoBehaviour<DngnMgr>.Instance.unknownName);

        // Deleting right after reading makes the continue a one-time resume.
        deleteContinueData();
    }

    public void deleteContinueData() //別スレッドでsaveしてる時のエラー怖い
    {
        ES2.Delete(continueDataTag);
    }
    public bool hasContinueData()
    {
        return ES2.Exists(continueDataTag);
    }

    void tSaveItemList()
    {
        // Items are split by itemType: entries of type cntn are cast to CntnAttr and stored under
        // their own tag, the rest go under itemList as ItemAttr.
        this.tSaveCommonList<ItemAttr>(continueDataTag, "itemList", SingletonMonoBehaviour<PlayerMgr>.Instance.itemList.Where(x => x.itemType != ItemType.cntn).ToList());
        this.tSaveCommonList<CntnAttr>(continueDataTag, "cntnList", SingletonMonoBehaviour<PlayerMgr>.Instance.itemList.Where(x => x.itemType == ItemType.cntn).Select(x => (CntnAttr)x).ToList());
    }

    void tLoadItemList()
    {
        // The list is emptied first even if neither tag exists, so a missing file leaves the
        // player with no items.
        SingletonMonoBehaviour<PlayerMgr>.Instance.itemList.Clear();
        List<ItemAttr> itemList = new List<ItemAttr>();
        if (ES2.Exists(continueDataTag + "?tag=itemList"))
        {
            itemList = ES2.LoadList<ItemAttr>(continueDataTag + "?tag=itemList");
            // Non-container items are appended before containers, so a saved order of item,
            // container, item reloads as item, item, container.
            SingletonMonoBehaviour<PlayerMgr>.Instance.itemList.AddRange(itemList);
        }
        List<CntnAttr> cntnList = new List<CntnAttr>();
        if (ES2.Exists(continueDataTag + "?tag=cntnList"))
        {
            cntnList = ES2.LoadList<CntnAttr>(continueDataTag + "?tag=cntnList");
            SingletonMonoBehaviour<PlayerMgr>.Instance.itemList.AddRange(cntnList);
        }
    }

    public void saveIAPdata()
    {
        // Index 0 holds free stones and index 1 paid stones; both live in the shared settings
        // file, so every slot sees the same counts.
        this.tSaveCommonData<int>(settingSaveTag, "freeStone", SingletonMonoBehaviour<PlayerMgr>.Instance.stoneNum[0]);
        this.tSaveCommonData<int>(settingSaveTag, "paidStone", SingletonMonoBehaviour<PlayerMgr>.Instance.stoneNum[1]);
        this.tSaveCommonData<bool>(settingSaveTag, "hasPurchased", SingletonMonoBehaviour<IAPMgr>.Instance.hasPurchased);

    }

    public void loadIAPdata()
    {
        this.tLoadCommonData<int>(settingSaveTag, "freeStone", out SingletonMonoBehaviour<PlayerMgr>.Instance.stoneNum[0], 0);
        this.tLoadCommonData<int>(settingSaveTag, "paidStone", out SingletonMonoBehaviour<PlayerMgr>.Instance.stoneNum[1], 0);
        this.tLoadCommonData<bool>(settingSaveTag, "hasPurchased", out SingletonMonoBehaviour<IAPMgr>.Instance.hasPurchased, false);
    }

    public void saveLangSetting(LangType lType)
    {
        this.tSaveCommonData<LangType>(settingSaveTag, "crntLang", lType);
    }

    public LangType getLangSetting()
    {
        LangType result;
        // A missing language entry yields LangType.ja.
        this.tLoadCommonData<LangType>(settingSaveTag, "crntLang", out result, LangType.ja);
        return result;
    }

    public void saveVolumeSetting()
    {
        this.tSaveCommonData<float>(settingSaveTag, "bgmVol", SingletonMonoBehaviour<AudioMgr>.Instance.bgmVol);
        this.tSaveCommonData<float>(settingSaveTag, "sfxVol", SingletonMonoBehaviour<AudioMgr>.Instance.sfxVol);
    }

    public void loadVolumeSetting()
    {
        // Both volumes default to 0.5 when no value has been stored.
        this.tLoadCommonData<float>(settingSaveTag, "bgmVol", out SingletonMonoBehaviour<AudioMgr>.Instance.bgmVol, 0.5f);
        this.tLoadCommonData<float>(settingSaveTag, "sfxVol", out SingletonMonoBehaviour<AudioMgr>.Instance.sfxVol, 0.5f);
    }

    public void saveReviewFlag(bool reviewed = true)
    {
        isReviewed = reviewed;
        this.tSaveCommonData<bool>(settingSaveTag, "isReviewed", isReviewed);
    }
    public bool getReviewFlag()
    {
        // Refreshes the cached field from storage, false if never saved, and returns it.
        this.tLoadCommonData<bool>(settingSaveTag, "isReviewed", out isReviewed, false);
        return isReviewed;
    }

    //-----------
    void tChangeSlot() {
        // Wraps past the last slot: with three slots, 2 becomes 0.
        crntSlot++;
        if (crntSlot >= saveTags.Length) {
            crntSlot = 0;
        }
    }


    IEnumerator tSaveData<T>(int slot, string tag, T data)
    {
        // The stored key is the slot file plus "?tag=" plus the tag; every slot helper below
        // builds it the same way.
        ES2.Save<T>(data, saveTags[slot] + "?tag=" + tag);
        yield return null;
    }

    /// <summary>
    /// Returns whether the tag existed, so callers can tell a loaded value from the default.
    /// </summary>
    bool tLoadData<T>(int slot, string tag, out T data, T defaultValue)
    {
        if (ES2.Exists(saveTags[slot] + "?tag=" + tag)) {
            data = ES2.Load<T>(saveTags[slot] + "?tag=" + tag);
            return true;
        } else {
            data = defaultValue;
            return false;
        }
    }

    //ReactivePropertyのDataを保存
    IEnumerator tSaveRxData<T>(int slot, string tag, ReactiveProperty<T> data)
    {
        T tempVal = data.Value;
        ES2.Save<T>(tempVal, saveTags[slot] + "?tag=" + tag);
        yield return null;
    }
    //3つのスロットすべてのtagにあるRxDataを保存
    void tSaveRxDataToAllSlot<T>(string tag, ReactiveProperty<T> data)
    {
        // Reads the property once, so every slot receives the same snapshot.
        T tempVal = data.Value;
        for(int i = 0; i < saveTags.Length; i++)
        {
            ES2.Save<T>(tempVal, saveTags[i] + "?tag=" + tag);
        }
    }


    //ReactivePropertyのDataをロード
    IEnumerator tLoadRxData<T>(int slot, string tag, ReactiveProperty<T> data, T defaultValue)
    {
        if (ES2.Exists(saveTags[slot] + "?tag=" + tag))
        {
            data.Value = ES2.Load<T>(saveTags[slot] + "?tag=" + tag);
        } else
        {
            data.Value = defaultValue;
        }
        yield return null;
    }



    //ListをSave
    IEnumerator tSaveList<T>(int slot, string tag, List<T> data)
    {
        ES2.Save<T>(data, saveTags[slot] + "?tag=" + tag);
        yield return null;
    }

    //ListをLoad
    IEnumerator tLoadList<T>(int slot, string tag, List<T> data)
    {
        // The target list is emptied before loading, so a missing tag leaves it empty, not holding
        // stale entries.
        data.Clear();
        List<T> temp = new List<T>();
        if (ES2.Exists(saveTags[slot] + "?tag=" + tag))
        {
            temp = ES2.LoadList<T>(saveTags[slot] + "?tag=" + tag);
            data.AddRange(temp);
        }
        yield return null;
    }


    //T[]型の配列をSave
    IEnumerator tSaveArray<T>(int slot, string tag, T[] data)
    {
        ES2.Save<T>(data, saveTags[slot] + "?tag=" + tag);
        yield return null;
    }

    //T[]型の配列をLoad
    IEnumerator tLoadArray<T>(int slot, string tag, T[] data)
    {
        // Copies element by element into the caller's array; when the tag is missing nothing
        // changes, and positions past the stored length keep their current values.
        if (ES2.Exists(saveTags[slot] + "?tag=" + tag))
        {
            T[] temp = ES2.LoadArray<T>(saveTags[slot] + "?tag=" + tag);
            for (int i = 0; i < temp.Length; i++)
            {
                data[i] = temp[i];
            }
        }
        yield return null;
    }


    //Dictionaryをsave
    IEnumerator tSaveDictionary<Tkey, Tval>(int slot, string tag, Dictionary<Tkey, Tval> data)
    {
        ES2.Save<Tkey, Tval>(data, saveTags[slot] + "?tag=" + tag);
        yield return null;
    }

    //Dictionaryをload
    IEnumerator tLoadDictionary<Tkey, Tval>(int slot, string tag, Dictionary<Tkey, Tval> data)
    {
        // The target dictionary is not cleared, so loaded pairs are added to whatever it already
        // holds.
        if (ES2.Exists(saveTags[slot] + "?tag=" + tag))
        {
            Dictionary<Tkey, Tval> temp = ES2.LoadDictionary<Tkey, Tval>(saveTags[slot] + "?tag=" + tag);
            foreach (KeyValuePair<Tkey, Tval> kvp in temp)
            {
                data.Add(kvp.Key, kvp.Value);
            }
        }
        yield return null;
    }


    void tSaveReactiveArray<T>(int slot, string tag, ReactiveProperty<T>[] data)
    {
        // Unwraps each property into a plain array so ES2 stores raw values.
        T[] temp = new T[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            temp[i] = data[i].Value;
        }
        ES2.Save<T>(temp, saveTags[slot] + "?tag=" + tag);
    }

    bool tLoadReactiveArray<T>(int slot, string tag, ReactiveProperty<T>[] data, T defaultValue)
    {
        // When the tag exists the method returns before the default loop; only a missing tag
        // reaches it.
        if (ES2.Exists(saveTags[slot] + "?tag=" + tag))
        {
            T[] temp = ES2.LoadArray<T>(saveTags[slot] + "?tag=" + tag);
            for (int i = 0; i < data.Length; i++)
            {
                data[i].Value = temp[i];
            }
            return true;
        } else
        {
            Debug.Log(tag + " data not exists.");
        }
        for (int i = 0; i < data.Length; i++)
        {
            // Every element gets the same single default value.
            data[i].Value = defaultValue;
        }
        return false;
    }
    /// <summary>
    /// Overload taking one default per index; defaultValue needs at least as many entries as data.
    /// </summary>
    bool tLoadReactiveArray<T>(int slot, string tag, ReactiveProperty<T>[] data, T[] defaultValue)
    {
        if (ES2.Exists(saveTags[slot] + "?tag=" + tag))
        {
            T[] temp = ES2.LoadArray<T>(saveTags[slot] + "?tag=" + tag);
            for (int i = 0; i < data.Length; i++)
            {
                data[i].Value = temp[i];
            }
            return true;
        } else
        {
            Debug.Log(tag + " data not exists.");
        }
        for (int i = 0; i < data.Length; i++)
        {
            // Element i takes defaultValue[i].
            data[i].Value = defaultValue[i];
        }
        return false;
    }


    //タイムスタンプを保存
    void tInitTimeStamp(int slot)
    {
        string subFileName = "timeStamp";
        long crntTime = 0;
        // Writing 0 marks the slot as incomplete until tSaveTimeStamp replaces it at the end of
        // saveAllData.
        ES2.Save<long>(crntTime, saveTags[slot] + "?tag=" + subFileName);
    }

    void tSaveTimeStamp(int slot)
    {
        string subFileName = "timeStamp";
        // In ticks, so that saves within one second still order; a stamp written in seconds reads as older.
        long crntTime = (System.DateTime.Now - UnixEpoch).Ticks;
        ES2.Save<long>(crntTime, saveTags[slot] + "?tag=" + subFileName);
    }

    //タイムスタンプをロード
    public long tGetTimeStamp(int slot)
    {
        // Out-of-range slots and slots with no stamp both return 0, which loadLatest treats as
        // never saved.
        if (slot < 0 || saveTags.Length <= slot)
        {
            Debug.Log("wrong slot:" + slot);
            return 0;
        }

        string subFileName = "timeStamp";
        long crntTime = 0;
        if (ES2.Exists(saveTags[slot] + "?tag=" + subFileName)) {
            crntTime = ES2.Load<long>(saveTags[slot] + "?tag=" + subFileName);
        }
        else {
            return 0;
        }
        return crntTime;
    }

    public void checkIdleTime()
    {
        // Must run before tSaveCrntTime, since that call overwrites the reference time this
        // reading depends on.
        idleTime = tGetIdleTime();
        tSaveCrntTime();
    }

    int tGetIdleTime()
    {
        string subFileName = "idleTime";
        long loadIdleTime = 0;

        //保存してない場合は0を返す
        if (ES2.Exists(settingSaveTag + "?tag=" + subFileName)) {
            // The stored value is a reference time in seconds since the epoch, written by
            // tSaveCrntTime or debugSaveCrntTime.
            tLoadCommonData<long>(settingSaveTag, subFileName, out loadIdleTime, 0);
        }
        else {
            return 0;
        }

        long crntTime = tGetCrntTime();
        // Example: stored 1000, now 4600 gives 3600 seconds; a stored value of 0 gives 0.
        long seconds = loadIdleTime > 0 ? crntTime - loadIdleTime : 0;
        // Example: stored 1000, now 40000 gives 39000, which is clamped to 28800.
        return seconds > maxIdleTime ? maxIdleTime : (int)seconds;
    }

    void tSaveCrntTime()
    {
        long crntTime = tGetCrntTime();
        tSaveCommonData<long>(settingSaveTag, "idleTime", crntTime);
    }
    /// <summary>
    /// Stores a reference time shifted back by rewind seconds, so the next checkIdleTime reports
    /// rewind seconds of idle time, capped at maxIdleTime.
    /// </summary>
    public void debugSaveCrntTime(long rewind)
    {
        long crntTime = tGetCrntTime();
        tSaveCommonData<long>(settingSaveTag, "idleTime", crntTime - rewind);
    }

    void tSaveCommonData<T>(string fileName, string tag, T data)
    {
        ES2.Save<T>(data, fileName + "?tag=" + tag);
    }
    /// <summary>
    /// Same as tLoadData but for any file name, such as the settings or continue file, instead of a
    /// slot index.
    /// </summary>
    bool tLoadCommonData<T>(string fileName, string tag, out T data, T defaultValue)
    {
        if (ES2.Exists(fileName + "?tag=" + tag)) {
            data = ES2.Load<T>(fileName + "?tag=" + tag);
            return true;
        } else {
            data = defaultValue;
            return false;
        }
    }
    void tSaveCommonList<T>(string fileName, string tag, List<T> data)
    {
        ES2.Save<T>(data, fileName + "?tag=" + tag);
    }

    /// <summary>
    /// Like tLoadList: the target is cleared first and stays empty when the tag is missing.
    /// </summary>
    void tLoadCommonList<T>(string fileName, string tag, List<T> data)
    {
        data.Clear();
        List<T> temp = new List<T>();
        if (ES2.Exists(fileName + "?tag=" + tag))
        {
            temp = ES2.LoadList<T>(fileName + "?tag=" + tag);
            data.AddRange(temp);
        }
    }


    /// <summary>
    /// Builds one log message listing this tag's value in every slot, or "not exist." for slots
    /// without it.
    /// </summary>
    public void referRxSaveData<T>(string tag)
    {
        string outputLog = tag + "\n";
        for (int i = 0; i < saveTags.Length; i++)
        {
            outputLog += "slot" + i + " : ";
            if (ES2.Exists(saveTags[i] + "?tag=" + tag))
            {
                T tmp = ES2.Load<T>(saveTags[i] + "?tag=" + tag);
                outputLog += tmp;
            } else
            {
                outputLog += "not exist.";
            }
            outputLog += "\n";
        }
        Debug.Log(outputLog);
    }

    //端末時間を秒で返却
    public long tGetCrntTime()
    {
        // Whole seconds between local wall-clock time and the epoch value, with the fraction
        // truncated by the cast.
        return (long)(System.DateTime.Now - UnixEpoch).TotalSeconds;
    }


}
