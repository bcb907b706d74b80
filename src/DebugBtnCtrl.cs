/*
 * A text button that is cleared and hidden by initBtn and shown with a label by setBtn. It
 * republishes pointer enter and click events as UniRx observables that other code can subscribe
 * to.
 */
using System;
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DebugBtnCtrl : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler {
	public Text btnText;

	public void initBtn () {
		btnText.text = string.Empty;
		gameObject.SetActive(false);
	}

	public void setBtn (string str) {
		btnText.text = str;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Subscribers receive one Unit per click.
	/// </summary>
	private Subject<Unit> onClickSbj = new Subject<Unit>();
	public IObservable<Unit> OnClick { get { return onClickSbj; } }
	
	private Subject<Unit> onEnterSbj = new Subject<Unit>();
	public IObservable<Unit> OnEnter { get { return onEnterSbj; } }

	public void OnPointerEnter(PointerEventData ped) {
		onEnterSbj.OnNext(Unit.Default);
	}

	public void OnPointerClick(PointerEventData ped) {
		onClickSbj.OnNext(Unit.Default);
	}
}
