/*
 * One shop entry: setBtn sets its sprite and text and shows it. Each click publishes a data-less
 * Unit through OnClick, so a listener identifies the entry by which button it subscribed to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UniRx;
public class ShopBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    public Image itemImg;
    public TextMeshProUGUI desTMP;
    private Subject<Unit> onClickSbj = new Subject<Unit>();

    public void setBtn(Sprite spr, string str)
    {
        itemImg.sprite = spr;
        desTMP.SetText(str);
        gameObject.SetActive(true);
    }
    public System.IObservable<Unit> OnClick => onClickSbj;
    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }
}
