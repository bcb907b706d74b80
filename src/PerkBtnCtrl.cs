/*
 * One perk entry showing an item's sprite, its name, its price after inline sprite 267, and a
 * smaller description line. setBtn stores the item and shows the button, and each click publishes
 * that item through OnClick. initBtn clears it to null and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Google2u;
using UnityEngine.EventSystems;
using UniRx;

public class PerkBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    public Image itemImg;
    public TextMeshProUGUI itemTMP;
    private ItemAttr crntIA;
    private Subject<ItemAttr> onClickSbj = new Subject<ItemAttr>();
    
    public void initBtn()
    {
        itemImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
        itemTMP.SetText(string.Empty);
        crntIA = null;
        this.gameObject.SetActive(false);
    }
    public void setBtn(ItemAttr ia)
    {
        crntIA = ia;
        itemImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getAssetSpr(ia.SprID);
        string result = string.Format("{0} <sprite=267>{1}\n<size=75%>{2}"
            , ia.getItemName(), ia.price, ia.getItemDes()); 
        itemTMP.SetText(result);
        this.gameObject.SetActive(true);
    }
    public System.IObservable<ItemAttr> OnClick => onClickSbj;
    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(crntIA);
    }
}
