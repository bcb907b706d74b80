/*
 * Slides and fades a message panel in from dir, holds it, then slides it out and hides it, all in
 * one DOTween sequence. A new message or a pointer press finishes the current sequence early.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
public class MsgPnlCtrl : MonoBehaviour, IPointerDownHandler {
    public Transform thisPnlImg;
    public CanvasGroup thisCG;
    public TextMeshProUGUI thisTMP;
    public bool Reverse;
	public Vector2 dir = Vector2.right*10;
    [SerializeField] protected float lifeTime = 3f;
    protected Sequence fadeInOutSeq;

    public void setPnl(string str, float lifeTime = 2f, float delay = 0f) {
        if (fadeInOutSeq != null) {
			// Kill(true) completes the old sequence, which runs its callback that deactivates the
			// panel. The panel is then reactivated on the next line.
			fadeInOutSeq.Kill(true);
		}
        gameObject.SetActive (true);
        
        thisPnlImg.localPosition = dir;
        thisCG.blocksRaycasts = true;
        thisTMP.SetText (str);
        fadeInOutSeq = DOTween.Sequence();

        if (delay > 0f) {
            fadeInOutSeq.AppendInterval(delay);
        }

        // Timeline: optional delay, 0.4 s move to centre with a 0.2 s fade in, a hold of lifeTime,
        // then 0.4 s out with a 0.2 s fade out.
        fadeInOutSeq
            .Append(thisPnlImg.DOLocalMove(Vector3.zero, 0.4f))
            .Join(thisCG.DOFade(1f, 0.2f))
            .AppendInterval(lifeTime)
            .Append(thisPnlImg.DOLocalMove(Reverse ? -dir : dir, 0.4f))
            .Join(thisCG.DOFade(0f, 0.2f))
            .AppendCallback(() => {
                thisCG.blocksRaycasts = false;
                thisPnlImg.localPosition = Vector3.zero;
                gameObject.SetActive(false);
            });
        fadeInOutSeq.Play();
    }

    public void OnPointerDown(PointerEventData ped) {
        // Jumps to the end with callbacks, so the panel hides at once.
        fadeInOutSeq.Complete(true);
    }
}
