/*
 * Scales the object up to 1.04 times its size while a pointer is pressed on it, and tweens it back
 * to normal size when the pointer is released or leaves the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BtnAnim : MonoBehaviour,IPointerDownHandler,IPointerExitHandler,IPointerUpHandler{
    float duration;
    float pressedSize=1.04f;

    public void OnPointerDown(PointerEventData eventData) {
        transform.DOScale(Vector3.one * pressedSize, duration);
    }
    public void OnPointerUp(PointerEventData eventData)
    {        
        transform.DOScale(Vector3.one, duration);
    }
    public void OnPointerExit(PointerEventData eventData){
        transform.DOScale(Vector3.one, duration);
    }
    

}
