/*
 * One inventory slot button: setBtn draws an item's sprite and two corner labels, and initBtn
 * empties it. Unity pointer and drag callbacks are forwarded to UniRx subjects that panel
 * controllers such as CntnPnlCtrl subscribe to. Click and drag events fire only while the slot
 * holds an item, but drop fires on every slot, so empty slots can receive items. Begin-drag and
 * drag carry the pointer position converted to world space through Camera.main.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using System;
using System.Linq;

public class InvBtnCtrl : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler {

	public Image itemImg;
	public TextMeshProUGUI ULTMP;
	public TextMeshProUGUI LRTMP;
	public ItemAttr thisItem;
	/// <summary>
	/// Half-transparent white applied to the sprite while its item is dragged.
	/// </summary>
	Color draggedCol = new Color32(255, 255, 255, 128);
	
	public void initBtn() {
		thisItem = null;
		itemImg.color = Color.white;
		itemImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
		ULTMP.SetText(string.Empty);
		LRTMP.SetText(string.Empty);
	}

	public void setBtn(ItemAttr ia) {
		thisItem = ia;
		itemImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getAssetSpr(thisItem.SprID);

		string ult = string.Empty;
		string lrt = string.Empty;
		// Equipment shows E when equipped and a signed forge number: +2, -1, or nothing for 0.
		switch(ia.itemType) {
			case ItemType.eqp:
				if(ia.IsEquiped) {
					ult = "E";
				}
				if(ia.forgeNum > 0) {
					lrt = "+" + ia.forgeNum;
				}
				else if(ia.forgeNum < 0) {
					lrt = ia.forgeNum+ "";
				}
				break;

			// A container shows Opened only when the container panel is open on this very item;
			// the lower-right count reads like 3/8.
			case ItemType.cntn:
				var cntn = (CntnAttr)ia;

				if(SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.IsOpened &&
					SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.checkCntnItem(thisItem)) {
					ult = "Opened";
				}
				lrt = string.Format("{0}/{1}", cntn.Count, cntn.maxCntnSize);
				break;
		}
		// The curse icon is appended to the upper-left text, while an unknown item replaces the
		// lower-right text completely, hiding any forge number or count.
		if(thisItem.IsCursed) {
			ult += "<sprite=6>";
		}
		if(thisItem.IsUnknown) {
			lrt = "<#0f0>???";
		}

		ULTMP.SetText(ult);
		LRTMP.SetText(lrt);
	}

	Subject<Unit> onClickSbj = new Subject<Unit>();
	Subject<Vector2> onBeginDragSbj = new Subject<Vector2>();
	Subject<Vector2> onDragSbj = new Subject<Vector2>();
	Subject<Unit> onEndDragSbj = new Subject<Unit>();
	Subject<Unit> onDropSbj = new Subject<Unit>();

	public IObservable<Unit> OnClick {
		get {
			return onClickSbj;
		}
	}

	public IObservable<Vector2> OnBeginDragRx {
		get {
			return onBeginDragSbj;
		}
	}

	public IObservable<Vector2> OnDragRx {
		get {
			return onDragSbj;
		}
	}

	public IObservable<Unit> OnEndDragRx {
		get {
			return onEndDragSbj;
		}
	}

	public IObservable<Unit> OnDropRx {
		get {
			return onDropSbj;
		}
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData ped) {
		// Clicks are ignored during a drag, so a drop does not also open the item info.
		if(thisItem != null && !SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem) {
			SingletonMonoBehaviour<ViewMgr>.Instance.updateItemInfo(thisItem.getItemInfoStr());
			onClickSbj.OnNext(Unit.Default);
		}
	}

    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData ped) {
		if(thisItem != null) {
			itemImg.color = draggedCol;
			SingletonMonoBehaviour<ViewMgr>.Instance.updateItemInfo(thisItem.getItemInfoStr());
			onBeginDragSbj.OnNext(Camera.main.ScreenToWorldPoint(ped.position));
		}
	}

	public void OnDrag(UnityEngine.EventSystems.PointerEventData ped) {
		if(thisItem != null) {
			onDragSbj.OnNext(Camera.main.ScreenToWorldPoint(ped.position));
		}
	}

	public void OnEndDrag(UnityEngine.EventSystems.PointerEventData ped) {
		// The color resets before the null check, so the sprite returns to white even if the slot
		// was emptied during the drag.
		itemImg.color = Color.white;
		if(thisItem != null) {
			onEndDragSbj.OnNext(Unit.Default);
		}
		
	}

	/// <summary>
	/// Drops fire even on empty slots; subscribers decide what to accept.
	/// </summary>
	public void OnDrop(UnityEngine.EventSystems.PointerEventData ped) {
		itemImg.color = Color.white;
		onDropSbj.OnNext(Unit.Default);
	}
}
