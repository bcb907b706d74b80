/*
 * Shows floating text that punches in scale, fades toward 0.3 alpha and drifts by targetPos, then
 * destroys itself. The move and fade use initLifeTime, so the popup lasts about one second after
 * any delay.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupTMPCtrl : MonoBehaviour {
	public TextMeshProUGUI thisTMP;
    public Vector2 targetPos = Vector2.up*32;
	private float initLifeTime = 1f;

	public void setPopup (string str, float delay = 0) {
        thisTMP.SetText (str);
        Sequence popupSeq = DOTween.Sequence();
        if (delay > 0) {
            popupSeq.AppendInterval(delay);
        }
        popupSeq
            .Append(this.transform.DOPunchScale(Vector3.one * 0.5f, 0.2f, 10, 1f))
            .Join(thisTMP.DOFade(0.3f, initLifeTime).SetEase(Ease.InExpo))
            .Join(this.transform.DOLocalMove(this.transform.localPosition + (Vector3)targetPos, initLifeTime).SetEase(Ease.OutCubic))
            .OnComplete(() =>
            {
                autoDestroy();
            });
        popupSeq.Play();
    }

    private void autoDestroy () {
        // Completes any tweens left on the transform before the object is destroyed.
        this.transform.DOComplete();
        Destroy(this.gameObject);
    }

    [ContextMenu("testPopup")]
    public void testPopup () {
        setPopup("popup test " + UnityEngine.Random.Range(0, 100).ToString("000"));
    }
}
