/*
 * Collects up to capacity unknown items dropped onto its background and, when confirmed, marks
 * each one known, reports its uidNum to DngnMgr and returns it to the player inventory. setPnl
 * records the item that opened the panel and the capacity. Each drop takes PlayerMgr's current
 * drag item, removes it from the inventory or the open container and lists it on unknownBtns.
 * Cancel returns the opening item and every collected item to the inventory, and initPnl resets
 * all state and deactivates the panel.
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

public class IdentifyPnlCtrl : MonoBehaviour {

	public TextMeshProUGUI desTMP;
	public Image bgImg;
	public InvBtnCtrl identifyItemBtn;
	public List<InvBtnCtrl> unknownBtns;
	public Button cancelBtn;
	public Button doIdentifyBtn;
	public ItemAttr identifyItem;
	public int capacity = 3;
	public List<ItemAttr> unknownItemList = new List<ItemAttr>();

	void Start() {
		// The green highlight appears only while something is dragged over the background.
		bgImg.OnPointerEnterAsObservable()
		.Where(x => SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
		.Subscribe(x => {
			bgImg.color = Color.green;
		});

		// Drops are not filtered here; setUnknownItem checks for a drag item itself.
		bgImg.OnDropAsObservable()
		.Subscribe(x => {
			setUnknownItem();
			bgImg.color = Color.white;
		});

		bgImg.OnPointerExitAsObservable()
		.Where(x => SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
		.Subscribe(x => {
			bgImg.color = Color.white;
		});

		cancelBtn.OnClickAsObservable().Subscribe(x => {
			if(identifyItem != null) {
				SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(identifyItem, -1);
			}

			for(int i = 0; i < unknownItemList.Count; i ++) {
				SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(unknownItemList[i], -1);
			}

			closePnl();
        });

        doIdentifyBtn.OnClickAsObservable().Subscribe(x => {
			// With nothing collected, the panel shows an alert and stays open.
			if(unknownItemList.Count == 0) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("没有需要鉴定的道具。", 1.4f);
				return;
			}
			doIdentify();
			SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("鉴定完成了", 1.4f);
			closePnl();
		});
	}

	public void initPnl() {
		identifyItem = null;
		// Zero capacity makes setUnknownItem reject drops until setPnl sets a new one.
		capacity = 0;
		unknownItemList.Clear();
		updateBtns();
		identifyItemBtn.initBtn();
		desTMP.SetText(string.Empty);

		gameObject.SetActive(false);
	}

	public void setPnl(ItemAttr identifyItem, int cap) {
		this.identifyItem = identifyItem;
		capacity = cap;
		identifyItemBtn.setBtn(identifyItem);
		updateBtns();
		desTMP.SetText("请放入需要鉴定的道具");

		gameObject.SetActive(true);
	}

	public void closePnl() {
		initPnl();
	}

	/// <summary>
	/// With capacity 3, the third accepted drop switches the prompt text and a fourth shows the
	/// Full alert. The item is listed before it is removed from its source, and a container source
	/// also refreshes the inventory buttons.
	/// </summary>
	public void setUnknownItem() {
		if(unknownItemList.Count >= capacity) {
			SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Full", 1.4f);
			return;
		}

		if(SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem) {
			var thisItem = SingletonMonoBehaviour<PlayerMgr>.Instance.getDragItem();
			unknownItemList.Add(thisItem);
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

		if(unknownItemList.Count >= capacity) {
			desTMP.SetText("请点击鉴定按钮");
		}
	}

	/// <summary>
	/// Buttons past the end of the list are cleared and hidden.
	/// </summary>
	public void updateBtns() {
		for(int i = 0; i < unknownBtns.Count; i ++) {
			if(i < unknownItemList.Count) {
				unknownBtns[i].setBtn(unknownItemList[i]);
				unknownBtns[i].gameObject.SetActive(true);
			}
			else {
				unknownBtns[i].initBtn();
				unknownBtns[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The item is flagged known before DngnMgr is told its uidNum, and only then returned to the
	/// inventory.
	/// </summary>
	public void doIdentify() {
		for(int i = 0; i < unknownItemList.Count; i ++) {
			unknownItemList[i].IsUnknown = false;
			SingletonMonoBehaviour<DngnMgr>.Instance.identifyItem(unknownItemList[i].uidNum);
			SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(unknownItemList[i], -1);
		}
	}
}
