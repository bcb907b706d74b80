using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine.Events;
using Google2u;

public class DebugMgr : SingletonMonoBehaviour<DebugMgr> {
    private bool testIsOn     = false;
    private bool debugIsOn    = false;

    public CanvasGroup          DebugBtnParent;
    public CanvasGroup          TestBtnParent;
    public DebugBtnCtrl         debugSwitchBtn;
    public DebugBtnCtrl         testSwitchBtn;

    [HideInInspector]
    public List<DebugBtnCtrl>   debugBtns = new List<DebugBtnCtrl>();
    [HideInInspector]
    public List<DebugBtnCtrl>   testBtns  = new List<DebugBtnCtrl>();

    public List<UnityAction>    debugActions = new List<UnityAction>();
    public List<UnityAction>    testActions  = new List<UnityAction>();


    public string               logFileName;

    private int  itemOrder     = 20;
    private bool bannerIsOn    = true;
    private bool isImmunity    = false;

    void Start () {
        setBtns();

        // switchBtn
        debugSwitchBtn.setBtn("Debug");
        debugSwitchBtn.OnClick.Subscribe(x => {
            this.debugIsOn = !this.debugIsOn;
            this.DebugBtnParent.alpha           = this.debugIsOn ? 1 : 0;
            this.DebugBtnParent.blocksRaycasts  = this.debugIsOn;
        });

        // switchBtn
        testSwitchBtn.setBtn("Test");
        testSwitchBtn.OnClick.Subscribe(x => {
            this.testIsOn = !this.testIsOn;
            this.TestBtnParent.alpha         = this.testIsOn ? 1 : 0;
            this.TestBtnParent.blocksRaycasts= this.testIsOn;
        });

        // functions
        for (int i = 0; i < debugBtns.Count; i++) {
            int btnID = i;
            if (btnID < debugActions.Count) {
                debugBtns[btnID].setBtn(this.debugActions[btnID].Method.Name);
                debugBtns[btnID].OnClick.Subscribe(x => {
                    debugActions[btnID]();
                });
            }
            else {
                debugBtns[btnID].setBtn(string.Empty);
            }
        }

        for (int i = 0; i < testBtns.Count; i++) {
            int btnID = i;
            if (btnID < testActions.Count) {
                testBtns[btnID].setBtn(this.testActions[btnID].Method.Name);
                testBtns[btnID].OnClick.Subscribe(x => {
                    testActions[btnID]();
                });
            }
            else {
                testBtns[btnID].setBtn(string.Empty);
            }
        }
    }


    public void setBtns() {
        // TEST
        testActions.Add(
            gotoNextFloor
        );

        testActions.Add(
            refreshFloor
        );

        testActions.Add(
            enterDoor
        );

        testActions.Add(
            addRandomItem
        );

        testActions.Add(
            addEXP
        );


        testActions.Add(
            immunity
        );

        testActions.Add(
            addBooks
        );

        testActions.Add(
            initInv
        );

        testActions.Add(
            unlockAllChar
        );




        // debug btn
        debugActions.Add(
            backToTitle
        );
        debugActions.Add(
            showBanner
        );
        debugActions.Add(
            deleteData
        );
    }



    public void gotoNextFloor() {
        SingletonMonoBehaviour<DngnMgr>.Instance.crntFloorNum++;
        if (SingletonMonoBehaviour<DngnMgr>.Instance.crntFloorNum > SingletonMonoBehaviour<DngnMgr>.Instance.bossfloorNum)
            SingletonMonoBehaviour<DngnMgr>.Instance.crntFloorNum = SingletonMonoBehaviour<DngnMgr>.Instance.bossfloorNum;
        SingletonMonoBehaviour<DngnMgr>.Instance.setTilePnl();
    }

    public void refreshFloor() {
        SingletonMonoBehaviour<DngnMgr>.Instance.setTilePnl();
    }

    public void enterDoor() {
        SingletonMonoBehaviour<DngnMgr>.Instance.crntDoorNum++;
        SingletonMonoBehaviour<DngnMgr>.Instance.setTilePnl();
    }

    public void immunity() {
        this.isImmunity = !this.isImmunity;
        SingletonMonoBehaviour<PlayerMgr>.Instance.isImmunity = this.isImmunity;
        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Immunity:" + this.isImmunity, 1.4f);
    }

    public void healHP() {
        SingletonMonoBehaviour<PlayerMgr>.Instance.healPlayer(100);
    }

    public void addBooks() {
        List<string> fixedBooks    = new List<string>() {
            "identify0"
        };

        for (int i = 0; i < fixedBooks.Count; i++) {
            ItemAttr item    = new ItemAttr();
            ItemDataRow _item    = ItemData.Instance.GetRow(fixedBooks[i]);

            if (_item._itemType == "cntn") {
                CntnAttr cntn    = new CntnAttr();
                cntn.setItemAttr(_item);
                cntn.setCntnSize(UnityEngine.Random.Range(cntn.fxVal[0], cntn.fxVal[1]));

                item    = cntn;
            }
            else {
                item.setItemAttr(_item);
            }
            SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(item);
        }
    }


    public void addWeapon() {
        List<int> fixedWeapons    = new List<int>() {
            20
        };

        for (int i = 0; i < fixedWeapons.Count; i++) {
            ItemAttr eqp    = new ItemAttr();

            EqpDataRow _eqp    = EqpData.Instance.GetRow("Weapon" + fixedWeapons[i]);

            eqp.setEqp(_eqp);

            if (UnityEngine.Random.value <= _eqp._modRate) {
                eqp.addMod(SingletonMonoBehaviour<DngnMgr>.Instance.tGetMod(ModTriggerType.Active));
            }

            SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(eqp);
        }
    }

    public void addShield() {
        List<int> fixedShields    = new List<int>() {
            0
        };

        for (int i = 0; i < fixedShields.Count; i++) {
            ItemAttr eqp    = new ItemAttr();
            EqpDataRow _eqp    = EqpData.Instance.GetRow("Shield" + fixedShields[i]);
            eqp.setEqp(_eqp);
            if (UnityEngine.Random.value <= 0.8f) {
                eqp.addMod(SingletonMonoBehaviour<DngnMgr>.Instance.tGetMod(ModTriggerType.Passive));
            }

            SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(eqp);
        }
    }


    public void addRandomItem() {
        ItemAttr item    = SingletonMonoBehaviour<DngnMgr>.Instance.createRandomItem(1f);
        SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(item);
    }

    public void getWeed() {
        ItemAttr item    = new ItemAttr();
        ItemDataRow _item    = ItemData.Instance.GetRow("weed0");

        item.setItemAttr(_item);

        SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(item);
    }

    public void unlockAllChar() {
        for (int i = 1; i < 8; i++) {
            SingletonMonoBehaviour<PlayerMgr>.Instance.unlockChar(i);
        }
    }

    public void initInv() {
        SingletonMonoBehaviour<PlayerMgr>.Instance.initInv();
    }

    public void addEXP() {
        SingletonMonoBehaviour<PlayerMgr>.Instance.addExp(SingletonMonoBehaviour<PlayerMgr>.Instance.nextExp);
    }

    public void addMoney() {
        SingletonMonoBehaviour<PlayerMgr>.Instance.addMoney(100);
        SingletonMonoBehaviour<PlayerMgr>.Instance.addFreeStone(20);
    }


    public void addItemInOrder() {
        if (itemOrder >= ItemData.Instance.Rows.Count) {
            itemOrder = 0;
        }

        ItemAttr item    = new ItemAttr();
        ItemDataRow _item    = ItemData.Instance.Rows[itemOrder];

        if (_item._itemType == "cntn") {
            CntnAttr cntn    = new CntnAttr();
            cntn.setItemAttr(_item);
            cntn.setCntnSize(UnityEngine.Random.Range(cntn.fxVal[0], cntn.fxVal[1]));

            item    = cntn;
        }
        else {
            item.setItemAttr(_item);
        }
        SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(item);
        item.IsCursed = true;
        itemOrder++;
    }

    public void showBanner () {
        bannerIsOn = !bannerIsOn;
        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("bannerIsOn:" + bannerIsOn, 1.4f);
        SingletonMonoBehaviour<AdMgr>.Instance.showAdmobBanner(bannerIsOn);
    }


    public void deleteData() {
        SingletonMonoBehaviour<SaveMgr>.Instance.deleteAllSaveData();
        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Delete all data.", 1.4f);
        SingletonMonoBehaviour<GameMgr>.Instance.quitApp();
    }


/* #########################################################################
描画系
######################################################################### */
    public void popupTest() {
        SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnPlayer("test");
    }

    public void logTest() {
        SingletonMonoBehaviour<ViewMgr>.Instance.showLog("log test " + Random.Range(0, 1000).ToString("000"));
    }

    public void alartTest() {
        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("alart test " + Random.Range(0, 1000).ToString("000"), 1.4f);
    }

    public void floorMsgTest() {
        SingletonMonoBehaviour<ViewMgr>.Instance.showFloorMsg("不思議のダンジョン " + Random.Range(0, 1000) + "F", 0.8f);
    }

    public void backToTitle() {
        SingletonMonoBehaviour<DngnMgr>.Instance.backToMainMenu();
        SingletonMonoBehaviour<ViewMgr>.Instance.showStartPnl();
    }

	[ContextMenu("ResetInspector")]
	public void resetInspector() {
        GameMgr.tSetAllChildToList<DebugBtnCtrl>(DebugBtnParent.transform, debugBtns);
        GameMgr.tSetAllChildToList<DebugBtnCtrl>(TestBtnParent.transform, testBtns);
	}
}
