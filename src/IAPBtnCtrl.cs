/*
 * Button that only displays the purchase text it is given.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

public class IAPBtnCtrl : MonoBehaviour {

	public TextMeshProUGUI iapTMP;

	public void setBtn(string iap) {
		iapTMP.SetText(iap);
	}
}
