/*
 * Drives app startup and holds shared settings plus static helpers. Start shows the loading panel
 * and arms a one-shot subscription that runs startGame the first time isLoaded becomes true. It
 * then wires each language toggle and runs initGame, which sets engine options and asks SaveMgr
 * for the saved language and latest data. startGame hides the loading panel and fires
 * OnGameStarted so other systems can begin. The static helpers cover damage rolls, saturating
 * addition, weighted random picks, enum parsing and collecting child components.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using System.Collections.Generic;

///==========

public class GameMgr : SingletonMonoBehaviour<GameMgr>{

    ////=========
    /// Field
    
    public LangType crntLang;
    public static int maxMoneyNum = 999999999;
    public static int maxStoneNum = 999999999;
    public static int maxDmgNum = 9999;
    public static string[] rarityCol = new string[3] {"<#4f0>","<#08f>","<#f44>"};

    public GameObject loadingPnl;
    public GameObject settingPnl;
    public Button settingBtn;
    [EnumLabelAttribute(typeof(LangType))]
    public List<Toggle> langTgls;

    public BoolReactiveProperty isLoaded = new BoolReactiveProperty(false);
    private Subject<Unit> gameStartSbj = new Subject<Unit>();


    /// << unity methods >> ///
    //=========

    private void Start(){
        loadingPnl.SetActive(true);

        // First() completes after the first true value, so startGame runs at most once even if
        // isLoaded changes again.
        isLoaded.Where(x => x == true)
                .First()
                .Subscribe(x => {
            startGame();
        });

        for(int i=0; i < langTgls.Count; i++){
            // Copying i gives each subscription its own index; capturing the loop variable
            // directly would leave every handler sharing one final value.
            int langID = i;
            langTgls[langID]
                .OnPointerClickAsObservable()
                .Where(x => langTgls[langID].isOn == true)
                .Subscribe(x => {
                    langChanged(langID);
                });
        }

        initGame();
    }

    /// << private projective methods >> ///
    //=========

    void initGame(){
        AAFQMenu.debugRaycast = true;
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DG.Tweening.DOTween.Init();

        loadGameData();
    }

    void loadGameData(){
        crntLang = SaveMgr.Instance.getLangSetting();
        // Toggle 0 stands for ja and toggle 1 for en, matching the cases in langChanged.
        setLangTgl(crntLang == LangType.ja, 
                        crntLang == LangType.en);

        SaveMgr.Instance.loadLatest();
    }

    void startGame(){
        loadingPnl.SetActive(false);

        reflectDBData();
        gameStartSbj.OnNext(Unit.Default);
    }

    void reflectDBData(){}


    /// << public projective methods >> ///
    //=========

    public void showSettingPnl(){
        settingPnl.SetActive(true);
    }

    public IObservable<Unit> OnGameStarted => gameStartSbj;

    public int getLangIndex() {
        return (int)crntLang;
    }

    public void langChanged(int langID) {
        // IDs other than 0 and 1 leave crntLang unchanged, but the current value is still saved.
        switch(langID) {
            case 0: crntLang = LangType.ja; break;
            case 1: crntLang = LangType.en; break;
        }
        SaveMgr.Instance.saveLangSetting(crntLang);
    }

    void setLangTgl(bool ja, bool en) {
        langTgls[0].isOn = ja;
        langTgls[1].isOn = en;
    }

    public void quitApp(){Application.Quit();}

    /// <summary>
    /// Example: ATK 10 and DEF 5 give 15, which is scaled by a random 0.89 to 1.11 to about 13.35
    /// to 16.65, clamped to 1..maxDmgNum and then rounded. When DEF is at least twice ATK, the
    /// result is always 1.
    /// </summary>
    public static int calcDmg(float ATK, float DEF, int atkerLv = 1) {
        float damage = ATK * 2 - DEF * 1.0f;
        float minDmg = 1.0f;
        damage *= UnityEngine.Random.Range(0.89f, 1.11f);
        damage = Mathf.Clamp(damage,minDmg,maxDmgNum);
        return Mathf.RoundToInt(damage);
    }

    public static int tSumInt(int val1, int val2) {
        unchecked {
            try {
                // The checked expression throws on overflow even inside the unchecked block, and
                // any overflow is caught and returned as int.MaxValue.
                return checked(val1 + val2);
            } catch (OverflowException) {
                return int.MaxValue;
            }
        }
    }

    public static long tSumLong(long val1, long val2) {
        unchecked {
            try {
                // Saturates the same way as tSumInt, capped at long.MaxValue.
                return checked(val1 + val2);
            } catch (OverflowException) {
                return long.MaxValue;
            }
        }
    }

    public static int tWeightedIndex(List<float> probs, int offset = 0){
        float totalProbs = 0.0f;
        for(int i=0; i < probs.Count; i++) totalProbs += probs[i];
        // Example: probs {1, 3} give a total of 4. A rand of 2.5 is not below 1, so it drops to
        // 1.5, which is below 3, and index 1 plus offset is returned.
        float rand = UnityEngine.Random.value * totalProbs;
        for(int i=0; i < probs.Count; i++) {
            if(rand < probs[i]) return i + offset;
            rand -= probs[i];
        }
        // Reached when no weight exceeds the remainder, for instance when every weight is zero or
        // the roll lands at the top edge; an empty list gives offset - 1.
        return probs.Count - 1 + offset;
    }

    public static T tStrToEnum<T>(string str){
        try{
            return (T)Enum.Parse(typeof(T),str);
        }catch{
            Debug.LogError(str + " does not exist in " +  typeof(T));
            // Unknown names are logged and mapped to the value 0 of T instead of throwing.
            return (T)Enum.ToObject(typeof(T), 0);
        }
    } 

    public static T tGetRandomEnum<T>(){
        int maxValue = Enum.GetNames(typeof(T)).Length;
        // Draws from 0 to the member count minus one and converts it directly, so the result names
        // a declared member only when members are numbered consecutively from 0.
        int eNum = UnityEngine.Random.Range(0, maxValue);
        return (T)Enum.ToObject(typeof(T), eNum); 
    }

    public static void tSetAllChildToList<T>(Transform parent, List<T> list){
        list.Clear();
        foreach(Transform child in parent){
            // GetComponent gives null for a child without a T, and that null is still added.
            list.Add(child.GetComponent<T>());
        }
        Debug.Log(parent.name + ":" + list.Count);
    }

    public static void tAddAllChildToList<T>(Transform parent, List<T> list){
        // Unlike tSetAllChildToList, existing entries are kept and new ones are appended.
        foreach(Transform child in parent){
            list.Add(child.GetComponent<T>());
        }
        Debug.Log(parent.name + ":" + list.Count);
    }

}
//=========
/// end of script
