/*
 * Shows the contents of one container item as a grid of InvBtnCtrl slots and routes clicks, drags
 * and drops on those slots. setPnl binds a CntnAttr and reveals only the first maxCntnSize
 * buttons. updateCntnBtns then clears every button and draws each contained item on the button
 * indexed by that item's own slot number. Dragging from a slot sets DragItem and a floating drag
 * image through EntityMgr; dropping on a slot either pulls an item from the player inventory
 * through PlayerMgr or moves it within the container. The CanvasGroup's blocksRaycasts flag
 * doubles as the shown/hidden state read by IsOpened and dragDone.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using System;
using System.Linq;
using System.Collections.Generic;

public class CntnPnlCtrl : MonoBehaviour {

	/// <summary>
	/// Alpha 1 with raycasts on means shown; alpha 0 with raycasts off means hidden while a drag
	/// continues elsewhere.
	/// </summary>
	public CanvasGroup thisCG;
	public Transform invBtnParent;
	public List<InvBtnCtrl> invBtns;
	public Image outsideImg;
	public Image bgImg;
	/// <summary>
	/// Null while closed, which makes updateCntnBtns, tSlotHasItem, tMoveSlotItemTo and
	/// removeItemFromCntn return early.
	/// </summary>
	CntnAttr thisCntn;
	public ItemAttr DragItem;

	void Start() {

		outsideImg.OnPointerClickAsObservable().Subscribe(x => {
			closePnl();

			SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
		});

		// Leaving the panel mid-drag only hides it so the drop can land elsewhere; dragDone then
		// closes it because blocksRaycasts is false.
		outsideImg.OnPointerEnterAsObservable()
		.Where(x => HasDragItem)
		.Subscribe(x => {
			hidePnl();

			SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
		});

		bgImg.OnPointerClickAsObservable().Subscribe(x => {
			closePnl();

			SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
		});

		for(int i = 0; i < invBtns.Count; i ++) {
			// Each lambda captures its own copy of the index instead of the loop variable's final
			// value.
			int slot = i;
			invBtns[slot].OnClick.Subscribe(x => {
				// Consumables are used straight from the container; equipment and materials only
				// raise an alert.
				switch(invBtns[slot].thisItem.itemType) {
					case ItemType.csm:
						SingletonMonoBehaviour<PlayerMgr>.Instance.useItem(invBtns[slot].thisItem);
						break;
					case ItemType.eqp:
						SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("若要装备，请先从容器中取出来", 1.4f);
						break;
					case ItemType.meld:
						SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("若要使用，请先从容器中取出来", 1.4f);
						break;
				}
			});

			invBtns[slot].OnBeginDragRx.Subscribe(x => {
				SingletonMonoBehaviour<EntityMgr>.Instance.createDrgItem(invBtns[slot].thisItem.SprID, invBtns[slot].thisItem.getItemName(), x);
				DragItem = invBtns[slot].thisItem;
			});

			invBtns[slot].OnDragRx.Subscribe(x => {
				SingletonMonoBehaviour<EntityMgr>.Instance.moveDrgItem(x);
			});

			invBtns[slot].OnEndDragRx.Subscribe(x => {
				Debug.Log("end drag");
				dragDone();
			});

			invBtns[slot].OnDropRx.Subscribe(x => {
				if(SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem) {
					var thisItem = SingletonMonoBehaviour<PlayerMgr>.Instance.getDragItem();
					// The dragged item comes from PlayerMgr, and its invType tells whether it came
					// from the player inventory or a container.
					switch(thisItem.invType) {
						case InvType.inv:
							// It leaves the inventory only if the container accepted it at this
							// slot; the PlayerMgr drag ends either way.
							bool isAdded = thisCntn.addItemToCntn(thisItem, slot);
							if(isAdded) {
								SingletonMonoBehaviour<PlayerMgr>.Instance.removeItemFromInv(thisItem);
							}

							SingletonMonoBehaviour<PlayerMgr>.Instance.dragDone();
							break;

						case InvType.cntn:
							// An occupied target slot swaps: the occupant moves first, while the
							// dragged item still holds its old slot, so Find cannot pick the
							// dragged item. Example: dragging slot 2 onto slot 5 sends the slot-5
							// item to 2, then the dragged item to 5.
							if(tSlotHasItem(slot)) {
								tMoveSlotItemTo(slot, DragItem.getInvSlot());
							}
							DragItem.setInvSlot(slot, InvType.cntn);

							dragDone();

							break;
					}

					updateCntnBtns();
				}
			});
		}
	}

	/// <summary>
	/// Restores full visibility and raycasts so the next setPnl starts shown, then deactivates the
	/// panel.
	/// </summary>
	public void initPnl() {
		thisCntn = null;
		thisCG.alpha = 1.0f;
		thisCG.blocksRaycasts = true;

		gameObject.SetActive(false);
	}

	/// <summary>
	/// The item is cast to CntnAttr, so only container items may be passed. With 8 buttons and
	/// maxCntnSize 5, buttons 0–4 are shown and 5–7 hidden.
	/// </summary>
	public void setPnl(ItemAttr ia) {
		thisCntn = (CntnAttr)ia;
		for(int i = 0; i < invBtns.Count; i ++) {
			if(i < thisCntn.maxCntnSize) {
				invBtns[i].gameObject.SetActive(true);
			}
			else {
				invBtns[i].gameObject.SetActive(false);
			}
		}
		updateCntnBtns();

		gameObject.SetActive(true);
	}

	public void hidePnl() {
		thisCG.alpha = 0;
		thisCG.blocksRaycasts = false;
	}

	public void closePnl() {
		initPnl();
	}

	/// <summary>
	/// Rebuilds from scratch, so each stored slot number must be a valid index into invBtns.
	/// </summary>
	public void updateCntnBtns() {
		if(thisCntn == null) {
			return;
		}

		for(int i = 0; i < invBtns.Count; i ++) {
			invBtns[i].initBtn();
		}

		for(int i = 0; i < thisCntn.itemList.Count; i ++) {
			invBtns[thisCntn.itemList[i].getInvSlot()].setBtn(thisCntn.itemList[i]);
		}
	}

	bool tSlotHasItem(int slot) {
		if(thisCntn == null) {
			return false;
		}

		// True when at least one contained item reports this slot.
		int count = thisCntn.itemList.Count(x => x.getInvSlot() == slot);
		return count > 0;
	}

	void tMoveSlotItemTo(int slotFrom, int slotTo) {
		if(thisCntn == null) {
			return;
		}

		// Only the first item found at slotFrom is moved.
		var item = thisCntn.itemList.Find(x => x.getInvSlot() == slotFrom);
		if(item != null) {
			item.setInvSlot(slotTo, InvType.cntn);
		}
	}

	public ItemAttr getDragItem() {
		return DragItem;
	}

	public void removeItemFromCntn(ItemAttr ia) {
		if(thisCntn == null) {
			return;
		}

		// Buttons are redrawn even when the item was not in the list.
		if(thisCntn.itemList.Contains(ia)) {
			thisCntn.itemList.Remove(ia);
		}
		updateCntnBtns();
	}

	public bool checkCntnItem(ItemAttr ia) {
		// Reference comparison, true only for the container this panel is showing.
		return thisCntn == ia;
	}

	public void dragDone() {
		SingletonMonoBehaviour<EntityMgr>.Instance.destroyDrgItem();
		DragItem = null;

		// A panel hidden during the drag is closed now that the drag has ended.
		if(!thisCG.blocksRaycasts) {
			closePnl();
		}
	}

	public bool IsOpened {
		get {
			return (thisCntn != null) && (thisCG.blocksRaycasts) ;
		}
	}

	/// <summary>
	/// An item of type none counts as no drag.
	/// </summary>
	public bool HasDragItem {
		get {
			return (DragItem != null) && (DragItem.itemType != ItemType.none);
		}
	}

	/// <summary>
	/// Editor context-menu action that refills invBtns from the children of invBtnParent.
	/// </summary>
	[ContextMenu("ResetInspector")]
	public void resetInspector() {
		GameMgr.tSetAllChildToList(invBtnParent, invBtns);
	}
}
