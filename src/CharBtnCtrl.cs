/*
 * A UI button that shows a character image and turns pointer clicks into an observable stream of
 * Unit events; initBtn hides it, setBtn shows it with a sprite, and updateBtn tints it.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;

public class CharBtnCtrl : MonoBehaviour, IPointerClickHandler {

    public Image charImg;

    private Subject<Unit> onClickSbj = new Subject<Unit>();
    public System.IObservable<Unit> OnClick {
        get {
            return onClickSbj;
        }
    }

    // Use this for initialization
    public void initBtn () {
        gameObject.SetActive (false);
    }

    public void setBtn (Sprite spr) {
        charImg.sprite = spr;
        gameObject.SetActive (true);
    }

    public void updateBtn (bool isUnlocked = false) {
        // Locked characters are drawn as black silhouettes.
        charImg.color = isUnlocked ? Color.white : Color.black;
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick (PointerEventData ped) {
        onClickSbj.OnNext (Unit.Default);
    }

    #endregion
}
