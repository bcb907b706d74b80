/*
 * Animates a UI Image actor. A UniRx interval timer, started in Start, steps through the idle
 * sprites in a back-and-forth order while isIdling is true and the object is active. DOTween
 * punches and fades handle the attack, shake and hide effects. isIdling is the shared gate:
 * OnEnable, showActor and startIdle set it, while stopIdle and the hide fade's completion clear
 * it. Each effect first completes any running tween on the same transform, so a new effect starts
 * from the previous one's finished state.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ActorImgCtrl : MonoBehaviour {
    public Image actorSpr;
    [Range(0.02f, 0.5f), Header("idle")] public float idleSpd = .2f;
	[Header("sprite")] public List<Sprite> idle;
	private bool isIdling = true;
	private int idleIndex;

	private int idleDir = 1;
	private float idleTimer;

	private Coroutine cAnimSpr;

    // Start is called before the first frame update
    void Start()
    {
        // The period is read once here, so changing idleSpd after Start does not change the timer.
        // AddTo ties the subscription's lifetime to this GameObject.
        Observable.Interval(System.TimeSpan.FromSeconds(idleSpd))
            .Where(_ => (gameObject.activeInHierarchy && isIdling))
            .Subscribe(_ => {
                tSetIdleSpr();
            })
            .AddTo(this.gameObject);
        // Starts the cycle at a random frame of the idle list.
        idleIndex = Random.Range(0, idle.Count);
    }

    public void OnEnable()
    {
        isIdling = true;
    }

	public void setSpr (List<Sprite> idle) {
		this.idle.Clear();
		this.idle.AddRange(idle);
		actorSpr.sprite = idle[0];
		actorSpr.SetNativeSize();
	}

	public void showActor () {
		actorSpr.transform.DOComplete();
		actorSpr.DOComplete();
		gameObject.SetActive(true);
		isIdling = true;
	}

	public void hideActor () {
		actorSpr.transform.DOComplete();
		// Idling stops only when the fade finishes. The colour is reset to opaque white after
		// deactivation, so the next showActor is visible again.
		actorSpr.DOFade(0f, 0.4f).OnComplete(()=> {
			isIdling = false;
			gameObject.SetActive(false);
			actorSpr.color = Color.white;
		});
	}

	public void startIdle () {
		isIdling = true;
	}

	public void stopIdle () {
		isIdling = false;
		actorSpr.sprite = idle[0];
	}

	public void atkAnim (float duration = 0.4f) {
		scaleActor(duration);
	}

	public void hitAnim (float duration = 0.4f) {
	}

	private IEnumerator animSprAsync (List<Sprite> spr, float interval) {
		isIdling = false;
		for (int i = 0; i < spr.Count; i++) {
			tSetSpr(spr[i]);
			yield return new WaitForSeconds(interval);
		}
		yield return null;
		isIdling = true;
	}

	public void shakeActor () {
		actorSpr.transform.DOComplete();
		actorSpr.transform.DOPunchPosition(Vector3.right * 5f, 0.4f, 10, 1f)
			.OnComplete(() => {
				// GetComponentInChildren checks the object itself first, so this resets actorSpr's
				// own RectTransform.
				actorSpr.GetComponentInChildren<RectTransform>().anchoredPosition = Vector3.zero;
			});
	}

	public void scaleActor (float duration) {
		actorSpr.transform.DOComplete();
		actorSpr.transform.DOPunchScale(Vector3.one * 0.8f, duration, 1, 1f)
			.OnComplete(() => {
				actorSpr.GetComponentInChildren<RectTransform>().localScale = Vector3.one;
			});
	}

	private void tSetSpr (Sprite spr) {
		actorSpr.sprite = spr;
	}

	/// <summary>
	/// With 4 sprites the frames shown run 0,1,2,3,2,1,0,1,2… When the index passes the end, it
	/// jumps back to Count-2 and reverses. When it drops below 0, it jumps to 1 and reverses.
	/// </summary>
	private void tSetIdleSpr () {
		if (idleIndex >= idle.Count) {
			idleIndex = idle.Count - 2;
			idleDir = -idleDir;
		}
		else if (idleIndex < 0) {
			idleIndex = 1;
			idleDir = -idleDir;
		}
		actorSpr.sprite = idle[idleIndex];
		idleIndex += idleDir;
	}
}
