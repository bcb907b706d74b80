/*
 * Sets the sprite and label of the image that follows a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class DragImgCtrl : MonoBehaviour {
	
    public Image dragImg;
    public TextMeshProUGUI dragTMP;

    public void setDragImg(Sprite spr, string str) {
        dragImg.sprite = spr;
        dragTMP.SetText(str);
    }
}
