/*
 * Keeps the player's stats, inventory, equipment and currencies in one singleton component and
 * mirrors them onto UI labels, sliders and inventory buttons. Start subscribes to each inventory
 * button's click, drag and drop streams, routing them to use, equip, container and panel actions;
 * it then loads stats from the current character's data row and draws the inventory. Most mutating
 * methods end with updateInvBtns, which rebuilds every button from each item's slot index and then
 * calls updatePlayerInfo to refresh the stat labels and bars. Drag state is split between DragItem
 * here and the container panel's own drag item, and getDragItem and dragDone check the panel
 * first. Each turn runs nextTurn, then cnsmHunger, then healPlayer or giveTrueDmgToPlayer, and the
 * damage paths call DngnMgr.playerDied on the hit that takes HP from above zero to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UniRx;

public class PlayerMgr : SingletonMonoBehaviour<PlayerMgr>
{
	public TextMeshProUGUI moneyTMP;
	public TextMeshProUGUI stoneTMP;

	public ActorImgCtrl charImg;
	/// <summary>
	/// In this class these labels and the three sliders below are written only by updatePlayerInfo.
	/// </summary>
	[HideInInspector]public TextMeshProUGUI lvTMP;
	[HideInInspector]public TextMeshProUGUI hpTMP;
	[HideInInspector]public TextMeshProUGUI hngTMP;
	[HideInInspector]public TextMeshProUGUI atkTMP;
	[HideInInspector]public TextMeshProUGUI defTMP;

	[HideInInspector]public Slider expBar;
	[HideInInspector]public Slider hpBar;
	[HideInInspector]public Slider hungerBar;

	public Button playerMenuBtn;
	public WaitBtnCtrl waitBtn;

	/// <summary>
	/// The list index is the inventory slot number, and each ItemAttr's getInvSlot value indexes
	/// into it; resetInspector fills it from invBtnParent's children.
	/// </summary>
	[HideInInspector]public List<InvBtnCtrl> invBtns = new List<InvBtnCtrl>();
	[HideInInspector]public Transform invBtnParent;
	/// <summary>
	/// The container panel keeps its own drag item, which getDragItem and dragDone consult before
	/// DragItem.
	/// </summary>
	[HideInInspector]public CntnPnlCtrl cntnPnl;

	public MergePnlCtrl mergePnl;
	public IdentifyPnlCtrl identifyPnl;
	public DispelPnlCtrl dispelPnl;

	/// <summary>
	/// Indexes both the CharData rows and charFlag; setCrntCharID also resets all stats.
	/// </summary>
	public int crntCharID = 0;
	
	/// <summary>
	/// Base maximum HP only; MHP adds the level bonus on read.
	/// </summary>
	private int mhp;
	public int chp;
	public int mHunger;
	public int cHunger;
	/// <summary>
	/// Counts turns up to starveSpd; nextTurn consumes one hunger point each time the count reaches
	/// it.
	/// </summary>
	public int crntStarve = 0;
	public float hit = 0;
	public float eva = 0;
	public float criRate = 0;
	public float criDmg;
	public int starveSpd = 4;
	/// <summary>
	/// HP restored for each hunger point digested in cnsmHunger.
	/// </summary>
	public int digestHeal = 1;

	/// <summary>
	/// When an item with uidNum 0 is used, these overwrite its first effect and value, so that
	/// item's effect follows the current character's data row.
	/// </summary>
	public ItemFx weedSkl = 0;
	public int weedVal = 0;
	
	public int baseAtk;
	public int baseDef;
	
	public int crntLv;
	public int nextExp;
	public int crntExp = 0;

	public int moneyNum = 0;
	public int playTime = 0;//編集中

	public List<string> perkList = new List<string>();
	/// <summary>
	/// Sized to the number of StoneType names; addFreeStone writes index 0 and addPaidStone writes
	/// index 1.
	/// </summary>
	public int[] stoneNum = new int[System.Enum.GetNames (typeof(IapStoneImpl.StoneType)).Length];
	/// <summary>
	/// One entry per character, where nonzero means unlocked; only the first starts unlocked, and
	/// unlockChar's 0 to 7 range matches these eight entries.
	/// </summary>
	public int[] charFlag = new int[] {1,0,0,0,0,0,0,0};
	
	public List<ItemAttr> itemList = new List<ItemAttr>();
	
	/// <summary>
	/// The equipped weapon and shield are also held in itemList; their IsEquiped flags are kept in
	/// step through setEqpFlag.
	/// </summary>
	private ItemAttr crntWeapon;
	private ItemAttr crntShield;
	/// <summary>
	/// The inventory item being dragged from an inventory button, set on begin-drag and cleared by
	/// dragDone.
	/// </summary>
	private ItemAttr DragItem;

	/// <summary>
	/// Upper bound for cGrassNum in addGrassNum; only initPlayerStats resets cGrassNum to 0.
	/// </summary>
	public int mGrassNum;
	public int cGrassNum;
	
	/// <summary>
	/// When set, giveDmgToPlayer zeroes damage before the evasion roll; giveTrueDmgToPlayer does
	/// not check it.
	/// </summary>
	public bool isImmunity = false;//キャラのスキルで無傷になる
	
	/// <summary>
	/// The setter writes only the base, so reads include the level bonus: base 20 at level 3 reads
	/// as 20 + 9 = 29.
	/// </summary>
	public int MHP{
		get {return mhp + crntLv * 3;}
		set {mhp = value;}
	}
	
	public bool IsAlive{
		get {return chp > 0;}
	}

	/// <summary>
	/// With MHP 29 the threshold is CeilToInt(7.25) = 8, so HP 8 or less counts as dying;
	/// updatePlayerInfo passes this to changeUICol.
	/// </summary>
	public bool IsDying
	{
		get{return chp <= Mathf.CeilToInt(MHP * 0.25f);}
	}

	
	/// <summary>
	/// A DragItem whose type is none counts as no drag, and a drag in the container panel also
	/// counts.
	/// </summary>
	public bool HasDragItem{
		get{return 
				(DragItem != null && DragItem.itemType != ItemType.none) || 
				cntnPnl.HasDragItem;
		}
	}
	// Use this for initialization
	void Start ()
	{
		//ボタンをイベントに登録
		for(int i = 0; i < invBtns.Count; i++)
		{
			// Copies the index so that each lambda captures its own slot instead of the single
			// loop variable shared by every pass of a for loop.
			int slot = i;
			invBtns[slot].OnClick
				.Subscribe(x => {
					// Reads thisItem when the click happens, so the action targets whatever item
					// updateInvBtns last placed on this button.
					switch (invBtns[slot].thisItem.itemType){
					case ItemType.csm:
						useItem(invBtns[slot].thisItem);
					break;
					case ItemType.eqp:
						eqpItem(invBtns[slot].thisItem);
					break;
					case ItemType.cntn:
						openContainer(invBtns[slot].thisItem);
					break;
					case ItemType.meld:
						if(canOpenItemPnl())//他のパネルが開いていなかったら
						{openMergePnl(invBtns[slot].thisItem);}
					break;
					case ItemType.identify:
						if(canOpenItemPnl())
						{openIdentifyPnl(invBtns[slot].thisItem);}
					break;
					case ItemType.dispel:
						if(canOpenItemPnl())
						{openDispelPnl(invBtns[slot].thisItem);}
					break;
					}
					});
			// Begin-drag creates the floating sprite through EntityMgr and records the source
			// item; OnDrag moves the sprite and OnEndDrag clears it.
			invBtns[slot].OnBeginDragRx
				.Subscribe(x => {
					SingletonMonoBehaviour<EntityMgr>.Instance.createDrgItem(invBtns[slot].thisItem.SprID, invBtns[slot].thisItem.getItemName(), x);
					DragItem = invBtns[slot].thisItem;
					}
					);
			invBtns[slot].OnDragRx
				.Subscribe(x => {
					SingletonMonoBehaviour<EntityMgr>.Instance.moveDrgItem(x);
					
					}
					);
			invBtns[slot].OnEndDragRx
				.Subscribe(x => {
					dragDone();
					}
					);
			// Handles a drop onto this slot; ia.invType decides whether the dragged item came from
			// the inventory or from the open container.
			invBtns[slot].OnDropRx
				.Subscribe(_ =>{
					if(SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
					{
						ItemAttr ia = SingletonMonoBehaviour<PlayerMgr>.Instance.getDragItem();
						switch (ia.invType) {
						case InvType.inv:
							// Dropped on a container, the item goes inside it and leaves the
							// inventory only if the container accepted it.
							if (tSlotHasItem (slot)) {
								if (tSlotItemIsCntn (slot)) {
									bool isSuccessAdding = tGetCntnInSlot (slot).addItemToCntn (ia);
                                    if(isSuccessAdding)
                                    {
                                        removeItemFromInv(ia);
										SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.updateCntnBtns();
                                    }
 
								} else {
									// The swap moves the occupant out first because
									// tMoveSlotItemTo finds it by slot number: ia in slot 2
									// dropped on B in slot 5 sends B to 2, then ia to 5.
									tMoveSlotItemTo (slot, ia.getInvSlot ());
                                    ia.setInvSlot (slot, InvType.inv);
								}

							} else {
								ia.setInvSlot (slot, InvType.inv);
							}
							break;
						// From the container: a container in the target slot takes the item, any
						// other occupant makes the drop do nothing, and an empty slot adds the
						// item to the inventory, removing it from the container only if that
						// succeeds.
						case InvType.cntn:
							//move to inv
							if (tSlotHasItem (slot)) {
								if (tSlotItemIsCntn (slot)) {
                                        bool isSuccessAdding = tGetCntnInSlot (slot).addItemToCntn (ia);
                                        if(isSuccessAdding)
                                        {
                                            cntnPnl.removeItemFromCntn (ia);
											SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.updateCntnBtns();
                                        }
								}
							} else {
								bool isSucAdd = SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv (ia, slot);
								if (isSucAdd) {
									cntnPnl.removeItemFromCntn (ia);
								}
							}

							break;
						}
						// Clears drag state and redraws after every drop, whichever branch ran.
						dragDone();
						updateInvBtns ();

					}
					}
					);

			updateMoneyNum();
			updateStoneNum();
		}

		//プレイヤーメニューボタンを登録
		playerMenuBtn.OnClickAsObservable()
			.Subscribe(_ =>{
				SingletonMonoBehaviour<ViewMgr>.Instance.showPlayerMenu();
				});

		//待機ボタンを設定
		waitBtn.OnLongPressed
			.Subscribe(num => {
				// num is the number of turns reported by the long press; a value of 1 or less logs
				// a single-turn wait, otherwise the count overwrites the log, and DngnMgr.nextTurn
				// is called once for each emission.
				if(num <= 1)
				{
					SingletonMonoBehaviour<ViewMgr>.Instance.showLog("待机了1回合。", false);
				}
				else
				{
					SingletonMonoBehaviour<ViewMgr>.Instance.showOverwriteLog(num + "回合待机了。");
				}
				SingletonMonoBehaviour<DngnMgr>.Instance.nextTurn();
				}
				);
		//プレイヤー設定
		initPlayerStats();
		updateInvBtns();	
	}

	//プレイヤーのプレイデータを初期化する
	public void initPlayerStats()
	{
		// Full reset to level 1 with full HP and hunger from the character row; equipment
		// references are cleared but itemList is left untouched.
		Google2u.CharDataRow c = Google2u.CharData.Instance.Rows[ crntCharID ];//キャラデータを取得

		charImg.setSpr(SingletonMonoBehaviour<DBMgr>.Instance.getCharSprArray(crntCharID).ToList());

		crntLv = 1;
		MHP = c._mhp;
		chp = MHP;
		mHunger = c._hunger;
		cHunger = mHunger;
		baseAtk = c._atk;
		baseDef = c._def;
		hit = c._hit;
		eva = c._eva;
		criRate = c._criRate;
		criDmg = c._criDmg;
		weedSkl = GameMgr.tStrToEnum<ItemFx>(c._weedSkl);
		weedVal = c._weedVal;
		starveSpd = c._starve;
		perkList.Clear();
		perkList.AddRange(c._perkItem);
		nextExp = 10;
		crntExp = 0;
		crntWeapon = null;
		crntShield = null;

		mGrassNum = 999999999;
		cGrassNum = 0;
		

		updatePlayerInfo();
	}

	//ダンジョン移動の時
	public void continuePlayerStats()
	{
		Google2u.CharDataRow c = Google2u.CharData.Instance.Rows[ crntCharID ];//キャラデータを取得

		charImg.setSpr(SingletonMonoBehaviour<DBMgr>.Instance.getCharSprArray(crntCharID).ToList());
		MHP = c._mhp;
		mHunger = c._hunger;
		baseAtk = c._atk;
		baseDef = c._def;
		hit = c._hit;
		eva = c._eva;
		criRate = c._criRate;
		criDmg = c._criDmg;
		weedSkl = GameMgr.tStrToEnum<ItemFx>(c._weedSkl);
		weedVal = c._weedVal;
		starveSpd = c._starve;
		perkList.Clear();
		perkList.AddRange(c._perkItem);
		// For example, level 3 gives 40, the same threshold it would have reached through
		// checkLvUp.
		nextExp = calcNextExp(crntLv);//レベル引き継いだのでnextも引き継ぐ
		crntWeapon = null;
		crntShield = null;

		mGrassNum = 999999999;


		// If several items of one type carry the flag, the last one in the list becomes current;
		// items inside containers are not scanned.
		for(int i = 0; i < itemList.Count; i++)
		{
			if(itemList[i].itemType == ItemType.eqp)
			{
				if(itemList[i].IsEquiped)
				{
					switch(itemList[i].eqpType)
					{
						case EqpType.Weapon: crntWeapon = itemList[i]; break;
						case EqpType.Shield: crntShield = itemList[i]; break;
					}
				}
			}
		}
	}

	//指定したキャラが解除済みか判別
	public bool charIsUnlocked(int charID)
	{
		// IDs past the end of the array count as locked.
		if(charID >= charFlag.Length){return false;}
		return charFlag[charID] > 0;
	}
	
	//指定したキャラを解除
	public void unlockChar(int charID)
	{
		if(charID < 0 || 8  <= charID){Debug.Log("wrong index:" + charID); return;}
		charFlag[charID] = 1;
	}

	//使用するキャラを決定
	public void setCrntCharID(int id)
	{
		crntCharID = id;
		initPlayerStats();
	}

	public int getCrntCharID()
	{
		return crntCharID;
	}

	public void eqpItem(ItemAttr ia)
	{
		// Choosing the equipped item unequips it, and choosing another item replaces it; a cursed
		// current item blocks both through the early return.
		if(ia.itemType != ItemType.eqp){return;}
		switch (ia.eqpType)
		{
		case EqpType.Weapon:
			if(crntWeapon != null)
			{
				if(crntWeapon.IsCursed){SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("因受到诅咒，无法更换装备", 1.4f); return;}
				// Clears the old flag first, but crntWeapon still points at the old item, so
				// prevAtk below still includes it.
				crntWeapon.setEqpFlag(false);
			}
			if(crntWeapon == ia)
			{
				SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(crntWeapon.getItemName() + "被取下了", 1.4f);
				crntWeapon = null;
			}
			else
			{
				int prevAtk = getPlayerAtk();
				ia.setEqpFlag(true);
				crntWeapon = ia;
				if(crntWeapon.IsCursed)
				{
					SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(crntWeapon.getItemName() + "被诅咒了!", 1.4f);
				}
				else
				{
					// The colour tag marks the change: green when attack rises, orange when it
					// falls, white when equal; for example prevAtk 5 and new 8 gives "5 <#4f4>->
					// 8".
					string atkPower = "<#fff>";
					if(prevAtk < getPlayerAtk())
					{
						atkPower = "<#4f4>";
					}
					else if(prevAtk > getPlayerAtk())
					{
						atkPower = "<#f80>";
					}
					SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(string.Format("装备上了{0} {1} {2}-> {3}", 
					crntWeapon.getItemName(), prevAtk, atkPower, getPlayerAtk()), 1.4f);
				}
			}
			break;
		case EqpType.Shield:
			if(crntShield != null)
			{
				if(crntShield.IsCursed){SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("因受到诅咒，无法更换装备", 1.4f); return;}
				crntShield.setEqpFlag(false);
			}
			if(crntShield == ia)
			{
				SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(crntShield.getItemName() + "被取下了", 1.4f);
				crntShield = null;
			}
			else
			{
				int prevDef = getPlayerDef();
				ia.setEqpFlag(true);
				crntShield = ia;
				if(crntShield.IsCursed)
				{
					SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(crntShield.getItemName() + "被诅咒了!", 1.4f);
				}
				else
				{
					string defPower = "<#fff>";
					if(prevDef < getPlayerDef())
					{
						defPower = "<#4f4>";
					}
					else if(prevDef > getPlayerDef())
					{
						defPower = "<#f80>";
					}
					SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(string.Format("装备上了{0} {1} {2}-> {3}", 
					crntShield.getItemName(), prevDef, defPower, getPlayerDef()), 1.4f);
				}
			}
			break;
		}
		// Also refreshes the ATK and DEF labels through updatePlayerInfo.
		updateInvBtns();
	}

	/// <summary>
	/// Requires a weapon to be equipped. The flag is cleared before removeItemFromInv so that
	/// method does not call back here through its IsEquiped check.
	/// </summary>
	public void removeCrntWeapon()
	{
		crntWeapon.setEqpFlag(false);
		removeItemFromInv(crntWeapon);
		crntWeapon = null;
		updatePlayerInfo();
	}

	public void removeCrntShield()
	{
		crntShield.setEqpFlag(false);
		removeItemFromInv(crntShield);
		crntShield = null;
		updatePlayerInfo();
	}

	/// <summary>
	/// Adds forgeNum and lifts any curse; returns false when nothing is equipped, which useItem
	/// uses to keep the item unconsumed.
	/// </summary>
	public bool forgeCrntWeapon(int forgeNum)
	{
		if(crntWeapon != null)
		{
			crntWeapon.forgeNum += forgeNum;
			if(crntWeapon.IsCursed)
			{
				crntWeapon.IsCursed = false;
				SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(crntWeapon.getItemName() + "的诅咒被解除了", 1.4f);
			}
			return true;
		}
		return false;
	}

	public bool forgeCrntShield(int forgeNum)
	{
		if(crntShield != null)
		{
			crntShield.forgeNum += forgeNum;
			if(crntShield.IsCursed)
			{
				crntShield.IsCursed = false;
				SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(crntShield.getItemName() + "的诅咒被解除了", 1.4f);
			}
			return true;
		}
		return false;
	}

	//道具を使用
	public void useItem(ItemAttr ia)
	{
		if(ia.itemType != ItemType.csm){return;}
		if(ia.IsCursed){SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("因受到诅咒，无法使用", 1.4f); return;}

		bool isValid = true;//効果が発揮できたか？

		//草ならスキルパラメータ変更
		if(ia.uidNum == 0)
		{
			ia.fxType[0] = weedSkl;
			ia.fxVal[0] = weedVal;
        }

		// isValid ends as the value set by the last effect that assigns it; Heal, Food, Dmg and
		// Scan leave it unchanged.
		for(int i = 0; i < ia.fxType.Count; i++)
		{
			//道具効果実行
			switch(ia.fxType[i])
			{
			case ItemFx.Heal://healPlayerに計算無し。額面通り回復。呪いや病気に注意
				healPlayer(ia.fxVal[i]);
				SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnPlayer("<#4f0>" + ia.fxVal[i]);
				break;
			case ItemFx.Food://feedPlayerに計算無し。額面通り回復。呪いや病気に注意
				feedPlayer(ia.fxVal[i]);
				SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnHunger("<#ff0>" + ia.fxVal[i]);
				break;
			case ItemFx.Dmg://防具無視ダメージ
				giveTrueDmgToPlayer(ia.fxVal[i]);
				break;
			case ItemFx.Scan:
				SingletonMonoBehaviour<DngnMgr>.Instance.scanField(ia.fxVal[i]);
				break;
			case ItemFx.ForgeWeapon:
				isValid = forgeCrntWeapon(ia.fxVal[i]);
				if(isValid)
				{
					SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("武器获得了强化", 1.4f);
				}
				break;
			case ItemFx.ForgeShield:
				isValid = forgeCrntShield(ia.fxVal[i]);
				if(isValid)
				{
					SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("防具获得了强化", 1.4f);
				}
				break;
			default:
				Debug.Log("Not Implemented.");
				isValid = false;
				break;
			}
		}

		//道具効果発揮済みならばアイテムをソースから除外
		if(isValid)
		{
			// cnsmItem returns the quantity left, and at 0 the item is removed from whichever
			// store holds it.
			int remainQty = ia.cnsmItem(1);
			if(remainQty == 0){
				switch(ia.invType)
				{
				case InvType.inv:removeItemFromInv(ia); break;
				case InvType.cntn:cntnPnl.removeItemFromCntn(ia); break;
				}
			}
			updateInvBtns();
		}
	}

	//アイテムリストから指定したアイテムをぬく
	public void removeItemFromInv(ItemAttr ia)
	{
		// An equipped item is unequipped first; removeCrntWeapon or removeCrntShield calls back
		// here with the flag already cleared, and the Contains check makes the removal after that
		// a no-op.
		if(ia.itemType == ItemType.eqp)
		{
			if(ia.IsEquiped)
			{
				switch(ia.eqpType)
				{
					case EqpType.Weapon: removeCrntWeapon(); break;
					case EqpType.Shield: removeCrntShield(); break;
				}
			}
		}
		if(itemList.Contains(ia))
		{
			itemList.Remove(ia);
		}
		updateInvBtns();
	}

	//アイテムリストに指定したアイテムを加える
	public bool addItemToInv(ItemAttr ia, int slot = -1)
	{
		bool isSuccess = true;
		if(slot >= 0)
		{
			if(tSlotHasItem(slot)){
				isSuccess = false;
			}
			else{
				ia.setInvSlot(slot, InvType.inv);
			}
		}
		else{
			var nextSlot = tGetEmptyInvSlot();
			if(nextSlot < 0){
				isSuccess = false;
			}
			else{
				ia.setInvSlot(nextSlot, InvType.inv);
			}
		}

		if(isSuccess){
			itemList.Add(ia);
		}
		updateInvBtns();
		return isSuccess;
	}

	public void updateInvBtns()
	{
		// Clears every button, then places each item on its slot's button; if two items share a
		// slot, the later one in the list is shown.
		for(int i = 0; i < invBtns.Count; i++)
		{
			invBtns[i].initBtn();
		}
		for(int i = 0; i < itemList.Count; i++)
		{
			invBtns[itemList[i].getInvSlot()].setBtn(itemList[i]);
		}
		updatePlayerInfo();
	}

	//持っているアイテムを全て消す
	public void initInv()
	{
 		itemList.Clear();
		updateInvBtns();
	}

	public ItemAttr getRandomCrntEqp()
	{
		// Picks weapon or shield with equal chance and returns null when the chosen one is empty,
		// even if the other is equipped.
		if(Random.value < 0.5f)
		{
			if(crntWeapon != null){return crntWeapon;}
		}
		else
		{
			if(crntShield != null){return crntShield;}
		}
		return null;
	}

	public ItemAttr getRandomItemInInv()
	{
		if(itemList.Count == 0){return null;}
		return itemList[Random.Range(0, itemList.Count)];
	}

	//コンテナを開く
	public void openContainer(ItemAttr ia)
	{
		if(ia.IsCursed){SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("因受到诅咒，无法使用", 1.4f); return;}

		// Works as a toggle: if the panel already shows this container it closes, otherwise it
		// opens on this container.
		if(cntnPnl.checkCntnItem(ia))
		{
			cntnPnl.closePnl();
		}
		else
		{
			cntnPnl.setPnl(ia);
		}
		updateInvBtns();
	}

	public void openMergePnl(ItemAttr ia)
	{
		if(ia.IsCursed){SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("因受到诅咒，无法使用", 1.4f); return;}

		// Once the item is handed to the panel, it is taken out of whichever store held it; the
		// identify and dispel panels below follow the same pattern.
		mergePnl.setPnl(ia, 3);
		switch(ia.invType)
		{
		case InvType.inv:SingletonMonoBehaviour<PlayerMgr>.Instance.removeItemFromInv(ia); break;
		case InvType.cntn:SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.removeItemFromCntn(ia); break;
		}
	}

	public void openIdentifyPnl(ItemAttr ia)
	{
		if(ia.IsCursed){SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("因受到诅咒，无法使用", 1.4f); return;}

		identifyPnl.setPnl(ia, 3);
		switch(ia.invType)
		{
		case InvType.inv:SingletonMonoBehaviour<PlayerMgr>.Instance.removeItemFromInv(ia); break;
		case InvType.cntn:SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.removeItemFromCntn(ia); break;
		}
	}

	public void openDispelPnl(ItemAttr ia)
	{
		if(ia.IsCursed){SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("因受到诅咒，无法使用", 1.4f); return;}
		
		dispelPnl.setPnl(ia, 3);
		switch(ia.invType)
		{
		case InvType.inv:SingletonMonoBehaviour<PlayerMgr>.Instance.removeItemFromInv(ia); break;
		case InvType.cntn:SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.removeItemFromCntn(ia); break;
		}
	}

	//ポーチ類からポーチを開く動作ができるか
	public bool canOpenItemPnl()
	{
		// True only when none of the merge, identify or dispel panels is active.
		bool otherPnlOpen = false;
		otherPnlOpen |= mergePnl.gameObject.activeSelf;
		otherPnlOpen |= identifyPnl.gameObject.activeSelf;
		otherPnlOpen |= dispelPnl.gameObject.activeSelf;
		return !otherPnlOpen;
	}

	public void updatePlayerInfo()
	{
		lvTMP.SetText(string.Format("Lv {0}", crntLv));
		expBar.maxValue = nextExp;
		expBar.value = crntExp;

		hpTMP.SetText(string.Format("{0}/{1}",  chp, MHP));
		
		SingletonMonoBehaviour<ViewMgr>.Instance.changeUICol(IsDying);
		hpBar.value = chp;
		hpBar.maxValue = MHP;
		hngTMP.SetText(string.Format("{0}/{1}",  cHunger, mHunger));
		hungerBar.value = cHunger;
		hungerBar.maxValue = mHunger;
		
		atkTMP.SetText(getPlayerAtk().ToString());
		defTMP.SetText(getPlayerDef().ToString());
	}

	public void addExp(int num)
	{
		// Adds the gain first, then levels up as many times as it covers before the UI refresh.
		crntExp += num;
		checkLvUp();
		updatePlayerInfo();
	}

	void checkLvUp()
	{
		// Recurses to allow several level-ups from one gain: at level 1 with 35 exp, level 2
		// leaves 25 of 20 needed, level 3 leaves 5 of 40, and it stops there.
		if(crntExp >= nextExp)
		{
			crntLv += 1;
			SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Level up", 1.4f);
			crntExp -= nextExp;
			nextExp = calcNextExp(crntLv);
			checkLvUp();
		}
	}

	int calcNextExp(int lv)
	{
		// Level 1 gives CeilToInt(0.5 × 2) × 10 = 10, matching initPlayerStats; level 2 gives 20,
		// level 3 gives 40 and level 4 gives 70.
		return Mathf.CeilToInt(0.5f * ((lv * lv) - lv + 2)) * 10;
	}

	public int getPlayerAtk()
	{
		// Attack is base + level + the weapon's getAtk; defence below follows the same pattern
		// with the shield.
		int atk = baseAtk + crntLv;
		if(crntWeapon != null)
		{
			atk += crntWeapon.getAtk();
		}
		return atk;
	}

	public int getPlayerDef()
	{
		int def = baseDef + crntLv;
		if(crntShield != null)
		{
			def += crntShield.getDef();
		}
		return def;
	}
	//命中率
	public float getPlayerHitRate()
	{
		if(crntWeapon != null)
		{
			// The Hit mod replaces the base hit rate with a fixed 2 instead of adding to it; the
			// Critical mod likewise replaces the base with 0.5, while the Evade mod adds 0.2 to
			// eva.
			if(crntWeapon.hasMod(ModType.Hit))
			{
				return 2f;
			}
		}
		return hit;
	}

	//クリティカル
	public float getPlayerCriRate()
	{
		if(crntWeapon != null)
		{
			if(crntWeapon.hasMod(ModType.Critical))
			{
				return 0.5f;
			}
		}
		return criRate;
	}
	//回避率
	public float getPlayerEvaRate()
	{
		if(crntShield != null)
		{
			if(crntShield.hasMod(ModType.Evade))
			{
				return eva + 0.2f;
			}
		}
		return eva;
	}

	//こいつは最初から全部綺麗に設定している
	public float getPlayerCriDmgRate()
	{
		return criDmg;
	}

	public List<ModType> getPlayerActiveMod()
	{
		// Each call builds a new list, so callers can change it freely; active mods come only from
		// the weapon and passive mods only from the shield.
		List<ModType> ml = new List<ModType>();
		if(crntWeapon != null)
		{
			ml.AddRange(crntWeapon.modList);
		}
		return ml;
	}

	public List<ModType> getPlayerPassiveMod()
	{
		List<ModType> ml = new List<ModType>();
		if(crntShield != null)
		{
			ml.AddRange(crntShield.modList);
		}
		return ml;
	}

	//プレイヤーはダメージを受ける
	public AtkAttr giveDmgToPlayer(AtkAttr atk)
	{
		if(isImmunity){atk.dmg = 0; return atk;}

		int lastHp = chp;
		// Random.value lies in [0, 1], so an evasion rate of 0.2 misses about one hit in five.
		if(Random.value < getPlayerEvaRate()){
			atk.dmg = 0;
			SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnPlayer("Evade");
			atk.wasMissed = true;
		}
		else{
			//ダメージの計算
			atk.dmg = GameMgr.calcDmg(atk.dmg, getPlayerDef(),1);
			// HP is clamped at 0, so death is found through IsAlive straight after the UI update,
			// and only the blow that took the last HP reports it.
			chp = Mathf.Clamp(chp - atk.dmg, 0, MHP);
			SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnPlayer(atk.dmg.ToString());
		}	 

		updatePlayerInfo();
		// lastHp limits the death call to the hit that takes HP from above zero to zero.
		if(!IsAlive && lastHp > 0){SingletonMonoBehaviour<DngnMgr>.Instance.playerDied();}
		return atk;
	}

	//防御無視ダメージを受ける
	public int giveTrueDmgToPlayer(int num)
	{
		// The absolute value makes a negative input still deal damage; evasion, defence and
		// immunity are all skipped.
		int dmg = Mathf.Abs(num);
		int lastHp = chp;
		chp = Mathf.Clamp(chp - dmg, 0, MHP);
		SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnPlayer(dmg.ToString());
			
		updatePlayerInfo();
		if(!IsAlive && lastHp > 0){SingletonMonoBehaviour<DngnMgr>.Instance.playerDied();}
		return dmg;
	}

	//プレイヤがヒールを受ける
	public void healPlayer(int num)
	{
		// Neither heal nor feed refreshes the UI; callers such as useItem and cnsmHunger do that
		// afterwards.
		chp = Mathf.Clamp(chp + num, 0, MHP);
	}

	//プレイヤーが食事を摂る
	public void feedPlayer(int num)
	{
		cHunger = Mathf.Clamp(cHunger + num, 0, mHunger);
	}

	//プレイヤーは空腹度から少しずつ体力を消費する
	public void cnsmHunger(int num = 1)
	{
		// While hunger remains, one call digests num points and heals digestHeal; at zero hunger,
		// each call deals 1 true damage instead.
		if(cHunger > 0)
		{
			cHunger = Mathf.Clamp(cHunger - num, 0, mHunger);
			healPlayer(digestHeal);//消化しながら回復
		}
		else
		{
			giveTrueDmgToPlayer(1);
		}

		updatePlayerInfo();
	}
	//プレイヤーが毒を浴びる
	public void applyPoisonToPlayer(int duration)
	{

	}
	//プレイヤーに麻痺
	public void applyParalysisToPlayer(int duration)
	{

	}
	//プレイヤーに盲目
	public void applyBlindToPlayer(int duration)
	{

	}
	//プレイヤーが*を摂取
	public void addGrassNum(int num = 1)
	{
		
		// Clamped to [0, mGrassNum], then DngnMgr is told to refresh its display.
		cGrassNum += num;
		cGrassNum = Mathf.Clamp(cGrassNum, 0, mGrassNum);

		SingletonMonoBehaviour<DngnMgr>.Instance.updateGrassNum();
	}

	//現在ドラッグしているアイテムの取得
	public ItemAttr getDragItem()
	{
		// The container panel's drag takes precedence over an inventory drag.
		if(cntnPnl.HasDragItem)
		{
			return cntnPnl.DragItem;
		}
		else
		{
			return DragItem;
		}
	}


	/// <summary>
	/// With starveSpd 4, cnsmHunger runs on every fourth living turn.
	/// </summary>
	public void nextTurn()
	{
		if(!IsAlive){return;}
		crntStarve += 1;
		if(crntStarve >= starveSpd)
		{
			crntStarve = 0;
			cnsmHunger();
		}
	}

	//金をゲットする
	public void addMoney(int num)
	{
		moneyNum = GameMgr.tSumInt(moneyNum, num);
		updateMoneyNum();
	}

	public void addFreeStone(int num)
	{
		stoneNum[0] = GameMgr.tSumInt(stoneNum[0], num);
		updateStoneNum();
	}

	public void addPaidStone(int num)
	{
		stoneNum[1] = GameMgr.tSumInt(stoneNum[1], num);
		updateStoneNum();
	}

	//金を消費する
	public bool cnsmMoney(int num)
	{
		// An insufficient balance returns false and leaves the money unchanged.
		if(moneyNum < num){return false;}
		moneyNum = GameMgr.tSumInt(moneyNum, -num);
		updateMoneyNum();
		return true;
	}

	//石を消費する
	public bool cnsmStone(int num)
	{
		// Paid stones at index 1 are spent first and the rest comes from free stones: with 10
		// free, 3 paid and a cost of 5, paid drops to 0 and free to 8.
		if(stoneNum.Sum() < num){return false;}

		int idFr = 0;
		int idPy = 1;

		if(stoneNum[idPy] > 0)
		{
			if(num <= stoneNum[idPy])
			{
				stoneNum[idPy] -= num;
				num = 0;
			}
			else
			{
				num -= stoneNum[idPy];
				stoneNum[idPy] = 0;
			}
		}
		if(num > 0)
		{
			stoneNum[idFr] -= num;
		}
		updateStoneNum();
		return true;
	}

	//金のパネルを表示させる
	public void showMoneyTMP(bool isOn = true)
	{
		moneyTMP.gameObject.SetActive(isOn);
	}

	//石のパネルを表示させる
	public void showStoneTMP(bool isOn = true)
	{
		stoneTMP.gameObject.SetActive(isOn);
	}
	public void updateMoneyNum()
	{
		moneyTMP.SetText("<sprite=9>"+moneyNum);
	}
	public void updateStoneNum()
	{
		// Shows the free count, with the paid count in green brackets only when it is above zero.
		string tx = "<sprite=267>" + stoneNum[0].ToString();
		if(stoneNum[1] > 0)
		{
			tx += " <#1EE370>[" + stoneNum[1] + "]";
		}
		stoneTMP.SetText(tx);
	}


	//空きスロット取得
	int tGetEmptyInvSlot()
	{
		// An empty inventory returns slot 0; otherwise occupied slots are marked and the first
		// unmarked one is returned, or -1 when all are taken.
		if(itemList.Count <= 0){return 0;}

		int[] slotTaken = new int[invBtns.Count];
		
		for (int i = 0; i < itemList.Count; i ++)
		{
			slotTaken[itemList[i].getInvSlot()] = 1;
		}
		int emptySlot = -1;
		for(int i = 0; i < slotTaken.Length; i++){
			if(slotTaken[i] == 0){emptySlot = i;break;}
		}
		return emptySlot;
	}

	bool tSlotHasItem(int slot)
	{
		// Checks only itemList, so items inside containers are not counted.
		int c = itemList.Count(x => x.getInvSlot() == slot);
		return c > 0;
	}

	bool tSlotItemIsCntn(int slot)
	{
		ItemAttr ia = itemList.Find(x => x.getInvSlot() == slot);
		if(ia != null)
		{
			return ia.itemType == ItemType.cntn;
		}
		return false;
	}

	CntnAttr tGetCntnInSlot(int slot)
	{
		// The cast expects a container in this slot; the drop handler checks tSlotItemIsCntn
		// first.
		return (CntnAttr)itemList.Find(x => x.getInvSlot() == slot);
	}

	void tMoveSlotItemTo(int slotFrom, int slotTo)
	{
		// Moves the first item found at slotFrom and does nothing if the slot is empty.
		ItemAttr item = itemList.Find(x => x.getInvSlot() == slotFrom);
		if(item != null)
		{
			item.setInvSlot(slotTo, InvType.inv);
			return;
		}
	}

	public void dragDone()
	{
		// A container drag is left to the panel; otherwise the floating sprite is destroyed and
		// DragItem is cleared.
		if(cntnPnl.HasDragItem)
		{
			cntnPnl.dragDone();
		}
		else
		{
			SingletonMonoBehaviour<EntityMgr>.Instance.destroyDrgItem();
			DragItem = null;
		}
	}

	/// <summary>
	/// Inspector context-menu action that rebuilds invBtns from the children of invBtnParent.
	/// </summary>
	[ContextMenu ("ResetInspector")]
	public void resetInspector()
	{
		GameMgr.tSetAllChildToList<InvBtnCtrl>(invBtnParent, invBtns);
	}
}
