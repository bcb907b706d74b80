/*
 * A singleton that other code reaches through SingletonMonoBehaviour<ViewMgr>.Instance. It shows
 * menus, panels, logs, messages and popups. Most methods forward to a panel controller or to the
 * EntityMgr and AudioMgr singletons. Popup positions come from the dngnTilePos and menuTilePos
 * lists, indexed by tile ID, which resetInspector fills from child order. Start shows the start
 * panel and main menu and wires the start button, which builds the menu and hides the start panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Google2u;
using UniRx;
using System;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;

public class ViewMgr : SingletonMonoBehaviour<ViewMgr> {
	[HideInInspector] public GameObject mainMenu;
	[HideInInspector] public GameObject howToJaPnl;
	[HideInInspector] public GameObject howToEnPnl;
	[HideInInspector] public GameObject settingsPnl;
	[HideInInspector] public ContinuePnlCtrl continuePnl;
	[HideInInspector] public LogTMPCtrl logPnl;
	[HideInInspector] public Button startPnl;
	[HideInInspector] public MenuTilePnlCtrl menuTilePnl;
	[HideInInspector] public TextMeshProUGUI itemInfoTMP;
	[HideInInspector] public ResultPnlCtrl resultPnl;
	[HideInInspector] public PlayerMenuPnlCtrl playerMenuPnl;
	[HideInInspector] public MsgPnlCtrl floorMsgPnl;
	[HideInInspector] public MsgPnlCtrl alartMsgPnl;
	[HideInInspector] public MsgPnlCtrl comboMsgPnl;
	[HideInInspector] public Image playerInfoBgImg;
	[HideInInspector] public List<Image> invBtnBgImg;
	[HideInInspector] public PerkPnlCtrl perkPnl;
	[HideInInspector] public ShopPnlCtrl shopPnl;
	public Transform playerPos;
	public Transform hungerPos;
	[HideInInspector] public Transform dngnTileParent;
	[HideInInspector] public List<Transform> dngnTilePos;
	[HideInInspector] public Transform menuTileParent;
	[HideInInspector] public List<Transform> menuTilePos;

	public bool cutFx;


	private void Start () {
		// On the start click: the continue panel opens if save data exists, the menu tiles are
		// built, the start panel hides, and the banner ad shows unless a purchase was made.
		startPnl.OnClickAsObservable().Subscribe(_ => {
			if (SingletonMonoBehaviour<SaveMgr>.Instance.hasContinueData()) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showContinuePnl();
			}
			setMainMenu();
			showStartPnl(false);
			if (!SingletonMonoBehaviour<IAPMgr>.Instance.hasPurchased) {
				SingletonMonoBehaviour<AdMgr>.Instance.showAdmobBanner();
			}
		});
		// At launch the start panel and main menu are both active, and the dungeon UI is hidden.
		showStartPnl();
		SingletonMonoBehaviour<DngnMgr>.Instance.showDngnUIs(false);
		showMainMenu();
	}

	public void showStartPnl (bool isOn = true) {
		startPnl.gameObject.SetActive (isOn);
	}

    /// <summary>
    /// メインメニューのセット
    /// </summary>
    public void setMainMenu () {
		menuTilePnl.initTiles();
		// Dungeon i uses tile dngnTileIDs[i]. The same i is its DngnData row suffix ("dngn0" to
		// "dngn5"), its MainMenu value and its label index.
		List<int> dngnTileIDs = new List<int>{8, 10, 12, 22, 24, 26};
		for (int i = 0; i < 6; i++) {
			var row = DngnData.Instance.GetRow ("dngn" + i);
			bool isUnlocked = SingletonMonoBehaviour<DngnMgr>.Instance.dngnIsUnlocked (i);
			var menu = (MainMenu)Enum.ToObject(typeof(MainMenu), i);
			// Locked dungeons get !isUnlocked as true. Only unlocked ones get a name label, taken
			// from the row's _name at the current language index.
			menuTilePnl.setTile(dngnTileIDs[i], !isUnlocked, false, true, menu);
			if (isUnlocked) {
				menuTilePnl.showLabelTMP (i, row._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()], true);
			}
		}
		// shop
		menuTilePnl.setTile(36, false, true, false, MainMenu.Shop);
		// Label indexes 6 and 8 are separate from tile IDs 36 and 40. These two labels are fixed
		// strings that do not change with language.
		menuTilePnl.showLabelTMP(6, "商店", true);
		// settings
		menuTilePnl.setTile(40, false, true, false, MainMenu.Settings);
		menuTilePnl.showLabelTMP(8, "设置", true);

		SingletonMonoBehaviour<PlayerMgr>.Instance.showStoneTMP();
	}

    /// <summary>
    /// メインメニューを表示
    /// </summary>
	public void showMainMenu (bool isOn = true) {
		mainMenu.SetActive (isOn);
	}

    /// <summary>
    /// ログを表示
    /// </summary>
    public void showLog (string str, bool isForced = false) {
		// Log lines are dropped once the player is dead, unless isForced is set.
		if (SingletonMonoBehaviour<PlayerMgr>.Instance.IsAlive || isForced) {
			logPnl.Log(str);
		}
	}

    /// <summary>
    /// 塗り替えログを表示
    /// </summary>
    public void showOverwriteLog (string str) {
		// Overwrite logs have no forced option, so nothing is shown after death.
		if (SingletonMonoBehaviour<PlayerMgr>.Instance.IsAlive) {
			logPnl.overwriteLog(str);
		}
	}

    /// <summary>
    /// 塗り替えログを終了
    /// </summary>
    public void endOverwrite () {
		logPnl.endOverwrite();
	}

    /// <summary>
    /// ログキューをクリア
    /// </summary>
    public void clearLogQueue () {
		logPnl.clearQueue();
	}

    /// <summary>
    /// ログをクリア
    /// </summary>
    public void clearLog() {
		logPnl.clearLog();
	}

    /// <summary>
    /// プレイヤーにポップアップを表示
    /// </summary>
    public void showPopupOnPlayer (string str) {
		SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP(str, playerPos.position);
	}

    /// <summary>
    /// 空腹にポップアップを表示
    /// </summary>
    public void showPopupOnHunger (string str) {
		SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP(str, hungerPos.position);
	}

    /// <summary>
    /// ダンジョンにポップアップを表示
    /// </summary>
    public void showPopupOnDngnTile (int tileID, string str) {
		// tileID indexes dngnTilePos, whose order comes from the child order under dngnTileParent.
		SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP(str, dngnTilePos[tileID].position);
	}

    /// <summary>
    /// メニューにポップアップを表示
    /// </summary>
    public void showPopupOnMenuTile(int tileID, string str) {
		SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP(str, menuTilePos[tileID].position);
	}

    /// <summary>
    /// フロアメッセージを表示
    /// </summary>
    public void showFloorMsg (string str, float lifeTime = 0.8f) {
		floorMsgPnl.setPnl (str, lifeTime);
	}

    /// <summary>
    /// 警報メッセージを表示
    /// </summary>
    public void showAlartMsg (string str, float lifeTime = 1.4f) {
		alartMsgPnl.setPnl (str, lifeTime);
	}

    /// <summary>
    /// コンボメッセージを表示
    /// </summary>
    public void showComboMsg (int combo, float lifeTime = 0.4f) {
		// The combo count is shown as the number followed by a fixed suffix.
		comboMsgPnl.setPnl ($"{combo}连", lifeTime);
	}

    /// <summary>
    /// 草切りFXを表示
    /// </summary>
    public void showGrassFxOnDngnTile (int tileID) {
		// The leading colour tag makes TextMeshPro draw the popup in green.
		SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP("<#66AE45>草啊!!", dngnTilePos[tileID].position);
		SingletonMonoBehaviour<AudioMgr>.Instance.requestSfx(SfxType.Grass, true);
	}

    /// <summary>
    /// 草切りFXを表示
    /// </summary>
    public void showGrassFxOnMenuTile(int tileID) {
		SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP("<#66AE45>草啊!!", menuTilePos[tileID].position);
		SingletonMonoBehaviour<AudioMgr>.Instance.requestSfx(SfxType.Grass, true);
	}

    /// <summary>
    /// アイテム情報を更新
    /// </summary>
    public void updateItemInfo (string str) {
		itemInfoTMP.SetText (str);
	}

    /// <summary>
    /// 遊び方を表示
    /// </summary>
    public void showHowToPlay () {
        // Any language other than ja falls back to the English how-to panel.
        if (SingletonMonoBehaviour<GameMgr>.Instance.crntLang == LangType.ja) {
            howToJaPnl.SetActive(true);
        }
        else {
            howToEnPnl.SetActive(true);
        }
	}

    /// <summary>
    /// 結果パネルを表示
    /// </summary>
    public void showResultPnl () {
		// Continue data is deleted before the results are built, so the finished run cannot be
		// resumed.
		SingletonMonoBehaviour<SaveMgr>.Instance.deleteContinueData();
		string str = $"打倒的敌人数<indent=60%>{SingletonMonoBehaviour<DngnMgr>.Instance.enemyTotal}</indent>\n" +
		$"打倒的强敌数<indent=60%>{SingletonMonoBehaviour<DngnMgr>.Instance.eliteTotal}</indent>\n" +
		$"击败的BOSS数<indent=60%>{SingletonMonoBehaviour<DngnMgr>.Instance.bossTotal}</indent>\n" + 
		$"割掉的草的数量<indent=60%>{SingletonMonoBehaviour<PlayerMgr>.Instance.cGrassNum}</indent>\n" + 
		$"抵达的层数<indent=60%>{SingletonMonoBehaviour<DngnMgr>.Instance.crntFloorNum}/{SingletonMonoBehaviour<DngnMgr>.Instance.bossfloorNum}</indent>\n";
		// Score is enemies×2 + elites×4 + bosses×20 + grass cut, plus floor×5 only beyond floor 1.
		// For example, 10 enemies, 2 elites, 1 boss, 30 grass and floor 4 give 20+8+20+30+20 = 98.
		int scoreInt = 0;
		scoreInt += SingletonMonoBehaviour<DngnMgr>.Instance.enemyTotal * 2;
		scoreInt += SingletonMonoBehaviour<DngnMgr>.Instance.eliteTotal * 4;
		scoreInt += SingletonMonoBehaviour<DngnMgr>.Instance.bossTotal * 20;
		scoreInt += SingletonMonoBehaviour<PlayerMgr>.Instance.cGrassNum;
		if (SingletonMonoBehaviour<DngnMgr>.Instance.crntFloorNum > 1) {
			scoreInt += SingletonMonoBehaviour<DngnMgr>.Instance.crntFloorNum * 5;
		}
		// The bonus line and multiplier apply only above 1, with the bonus shown to one decimal.
		// For example, 98 × 1.25 = 122.5, which rounds up to 123.
		if (SingletonMonoBehaviour<DngnMgr>.Instance.scoreBonus > 1f) {
			str += $"难度奖励<indent=60%>{SingletonMonoBehaviour<DngnMgr>.Instance.scoreBonus.ToString("N1")}</indent>\n";
			scoreInt = Mathf.CeilToInt(scoreInt * SingletonMonoBehaviour<DngnMgr>.Instance.scoreBonus);
		}
		resultPnl.setPnl(str, scoreInt);
	}

	public void showPlayerMenu () {
		playerMenuPnl.setPnl();
	}

	public void showPerkPnl(int dngnID) {
		perkPnl.setPnl(dngnID);
	}

	public void showShopPnl() {
		shopPnl.setPnl();
	}

	public void showSettingsPnl () {
		settingsPnl.SetActive (true);
	}

	public void showContinuePnl() {
		continuePnl.setPnl();
	}

	/// <summary>
	/// The player info background and every inventory button background turn red while dying and
	/// white otherwise.
	/// </summary>
	public void changeUICol (bool isDying) {
		playerInfoBgImg.color = isDying ? Color.red : Color.white;
		for (int i = 0; i < invBtnBgImg.Count; i++) {
			invBtnBgImg[i].color = isDying ? Color.red : Color.white;
		}
	}

	[ContextMenu("ResetInspector")]
	public void resetInspector () {
		// Editor context menu that fills both position lists from their parents' children.
		GameMgr.tSetAllChildToList(dngnTileParent, dngnTilePos);
		GameMgr.tSetAllChildToList(menuTileParent, menuTilePos);
	}
}
