/*
 * Collects up to capacity items dropped onto its background and, when confirmed, clears their
 * curse flag and returns them to the player inventory. setPnl records the item that opened the
 * panel and the capacity. Each drop takes PlayerMgr's current drag item, removes it from the
 * inventory or the open container and lists it on targetItemBtns. Cancel returns the opening item
 * and every collected item to the inventory, and initPnl resets all state and deactivates the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using System;
using System.Linq;
using System.Collections.Generic;

public class DispelPnlCtrl : MonoBehaviour {

	public TextMeshProUGUI desTMP;
	public Image bgImg;
	public InvBtnCtrl crntItemBtn;
	public List<InvBtnCtrl> targetItemBtns;
	public Button cancelBtn;
	public Button doBtn;
	public ItemAttr crntItem;
	public int capacity = 3;
	public List<ItemAttr> targetItemList = new List<ItemAttr>();

	void Start() {
		// The green highlight appears only while something is dragged over the background.
		bgImg.OnPointerEnterAsObservable()
		.Where(x => SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
		.Subscribe(x => {
			bgImg.color = Color.green;
		});

		// Drops are not filtered here; setTargetItem checks for a drag item itself.
		bgImg.OnDropAsObservable()
		.Subscribe(x => {
			setTargetItem();
			bgImg.color = Color.white;
		});

		bgImg.OnPointerExitAsObservable()
		.Where(x => SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
		.Subscribe(x => {
			bgImg.color = Color.white;
		});

		cancelBtn.OnClickAsObservable().Subscribe(x => {
			if(crntItem != null) {
				SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(crntItem, -1);
			}

			for(int i = 0; i < targetItemList.Count; i ++) {
				SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(targetItemList[i], -1);
			}

			closePnl();
        });

        doBtn.OnClickAsObservable().Subscribe(x => {
			// With nothing collected, the panel shows an alert and stays open.
			if(targetItemList.Count == 0) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("没有需要解咒的道具。", 1.4f);
				return;
			}

			doDispel();
			SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("解咒完成了", 1.4f);
			closePnl();
		});
	}

	public void initPnl() {
		crntItem = null;
		// Zero capacity makes setTargetItem reject drops until setPnl sets a new one.
		capacity = 0;
		targetItemList.Clear();
		updateBtns();
		crntItemBtn.initBtn();
		desTMP.SetText(string.Empty);

		gameObject.SetActive(false);
	}

	public void setPnl(ItemAttr ia, int cap) {
		crntItem = ia;
		capacity = cap;
		crntItemBtn.setBtn(ia);
		updateBtns();
		desTMP.SetText("请放入想要解咒的道具");

		gameObject.SetActive(true);
	}

	public void closePnl() {
		initPnl();
	}

	/// <summary>
	/// With capacity 3, the third accepted drop switches the prompt text and a fourth shows the
	/// Full alert before the drag item is touched. The item is listed before it is removed from its
	/// source, and a container source also refreshes the inventory buttons.
	/// </summary>
	public void setTargetItem() {
		if(targetItemList.Count >= capacity) {
			SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Full", 1.4f);
			return;
		}

		if(SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem) {
			var thisItem = SingletonMonoBehaviour<PlayerMgr>.Instance.getDragItem();
			targetItemList.Add(thisItem);
			switch(thisItem.invType) {
				case InvType.inv:
					SingletonMonoBehaviour<PlayerMgr>.Instance.removeItemFromInv(thisItem);
					break;
				case InvType.cntn:
					SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.removeItemFromCntn(thisItem);
					SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
					break;
			}
			SingletonMonoBehaviour<PlayerMgr>.Instance.dragDone();
			updateBtns();
		}

		if(targetItemList.Count >= capacity) {
			desTMP.SetText("请点击解咒按钮");
		}
	}

	/// <summary>
	/// Buttons past the end of the list are cleared and hidden.
	/// </summary>
	public void updateBtns() {
		for(int i = 0; i < targetItemBtns.Count; i ++) {
			if(i < targetItemList.Count) {
				targetItemBtns[i].setBtn(targetItemList[i]);
				targetItemBtns[i].gameObject.SetActive(true);
			}
			else {
				targetItemBtns[i].initBtn();
				targetItemBtns[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Only the collected items are uncursed and returned; crntItem is left as it is.
	/// </summary>
	public void doDispel() {
		for(int i = 0; i < targetItemList.Count; i ++) {
			targetItemList[i].IsCursed = false;
			SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(targetItemList[i], -1);
		}
	}
}
