/*
 * Equipment slot button that draws one item's sprite, equipped marker, durability text and spec
 * text, and republishes pointer enter, exit and click as UniRx streams. Events fire only while an
 * item is set, so initBtn, which clears the item, also silences them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using System;

public class EqpBtnCtrl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {

	public Image eqpedImg;
	public Image eqpImg;
	public TextMeshProUGUI URTMP;
	public TextMeshProUGUI LLTMP;

	ItemAttr crntEqp;

	Subject<Unit> onClickSbj = new Subject<Unit>();
	Subject<Unit> onEnterSbj = new Subject<Unit>();
	Subject<Unit> onExitSbj = new Subject<Unit>();

    public void initBtn() {
		crntEqp = null;
		eqpedImg.gameObject.SetActive(false);
		eqpImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
		URTMP.SetText(string.Empty);
		LLTMP.SetText(string.Empty);
		
	}

	/// <summary>
	/// The item is read at once, so a null argument cannot be passed; the marker follows IsEquiped.
	/// </summary>
	public void setBtn(ItemAttr ia) {
		crntEqp = ia;
		eqpedImg.gameObject.SetActive(crntEqp.IsEquiped);
		eqpImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getAssetSpr(crntEqp.SprID);
		URTMP.SetText(crntEqp.getDurabilityStr());
		LLTMP.SetText(crntEqp.getSpecStr());
	}

	/// <summary>
	/// Each button owns its subjects, so subscribers receive only events from this button.
	/// </summary>
	public IObservable<Unit> OnClick {
		get {
			return onClickSbj;
		}
	}

	public IObservable<Unit> OnEnter {
		get {
			return onEnterSbj;
		}
	}

	public IObservable<Unit> OnExit {
		get {
			return onExitSbj;
		}
	}

	/// <summary>
	/// Without an item, pointer events are dropped rather than forwarded.
	/// </summary>
	public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData ped) {
		if(crntEqp != null) {
			onEnterSbj.OnNext(Unit.Default);
		}
	}

	public void OnPointerExit(UnityEngine.EventSystems.PointerEventData ped) {
		if(crntEqp != null) {
			onExitSbj.OnNext(Unit.Default);
		}
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData ped) {
		if(crntEqp != null) {
			onClickSbj.OnNext(Unit.Default);
		}
	}
}
