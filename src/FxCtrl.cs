/*
 * Plays a sprite animation on a child SpriteRenderer, then destroys its GameObject, and can
 * optionally shake the main camera. The shake hooks Camera.onPreRender to offset the camera and
 * Camera.onPostRender to restore it, so the transform moves only while that camera renders.
 * Meanwhile cShakeCam updates shakeOffset over time. The static fields are shared by every
 * instance, so when several effects shake at once, only the largest offset is applied each frame.
 * That offset is measured from a camera position captured once per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class FxCtrl : MonoBehaviour {
	/// <summary>
	/// Static state shared by all instances: the frame that last captured camInitPos, and the
	/// largest offset applied in it.
	/// </summary>
	private static int lastFrame = -1;
	private static float crntFrameMaxPow = -1f;

	[HeaderAttribute("CAMERA SHAKE")]
	public bool shakeCam;
    private Camera targetCam;
    [Range(0f, 180f)]
    public float shakeAngle = 90f;
    [Range(1f, 20f)]
    public int shakeRepeat = 1;
    [Range(0f, 0.1f), Tooltip("Will change the camera position every step seconds (every frame if 0)")]
    public float shakeStep = 0.03f;
    public float shakeDuration = 0.5f;
    [Range(0.01f, 1f)]
    public float shakeStrength = 0.1f;
    public bool randomShakeAngle;
    public float shakeDelay;
    [Tooltip("Decrease the shake strength as the camera moves further away from the effect")]
    public bool useFalloff;
    [Tooltip("Distance between effect and camera at which the shake starts to linearly decrease")]
    public float falloffMin = 10;
    [Tooltip("Distance between effect and camera over which the shake effects is ignored")]
    public float falloffMax = 20;
    private static Vector3 camInitPos;
    private Coroutine shakeCoroutine;
    private float shakeOffset;
    bool camIsShaking;

    private SpriteRenderer thisSR;
    public List<Sprite> animSpr;
    public float animDuration;
    public float animInterval = 0.2f;

    private void Awake() {
        thisSR = GetComponentInChildren<SpriteRenderer>();
        targetCam = Camera.main;
        if (animSpr.Count > 0) {
            thisSR.sprite = animSpr[0];
        }
    }

    public void playFx (bool reverse = false, float loop = 0f) {
		if (reverse) {
			thisSR.flipX = true;
		}
        // The loop argument overwrites animDuration and is the total loop time in seconds. 0 plays
        // the frames once.
        animDuration = loop;
        if (loop > 0f) {
            // Only the one-shot path can start a camera shake.
            StartCoroutine(cLoopAnim());
        }
        else {
            StartCoroutine(cAnimSpr());
        }
    }

    private void OnDisable() {
        StopAllCoroutines();
        if (this.shakeCam) {
            // Camera events are static, so handlers must be removed before the instance goes away.
            Camera.onPreRender -= new Camera.CameraCallback(this.OnCamPreRender);
            Camera.onPostRender -= new Camera.CameraCallback(this.OnCamPostRender);
        }
    }

    private void OnCamPreRender(Camera cam) {
        if (!this.camIsShaking)
        {
            return;
        }
        if (cam != this.targetCam)
        {
            return;
        }
        // The first shaking instance to render in a new frame captures the camera's unshaken
        // position and resets the frame maximum.
        if (FxCtrl.lastFrame < Time.frameCount)
        {
            FxCtrl.camInitPos = cam.transform.position;
            FxCtrl.lastFrame = Time.frameCount;
            FxCtrl.crntFrameMaxPow = -1f;
        }
        // Only an offset larger than any already applied this frame moves the camera, from the
        // unshaken position.
        if (this.shakeOffset > FxCtrl.crntFrameMaxPow)
        {
            FxCtrl.crntFrameMaxPow = this.shakeOffset;
            // Rotates the camera's right vector around its view axis by shakeAngle. For example,
            // 90 points the offset along the camera's vertical axis.
            Vector3 direction = Quaternion.AngleAxis(this.shakeAngle, cam.transform.forward) * cam.transform.right;
            cam.transform.position = FxCtrl.camInitPos + direction.normalized * this.shakeOffset;
        }
    }

    private void OnCamPostRender(Camera cam) {
        if (!this.camIsShaking)
        {
            return;
        }
        if (cam != this.targetCam)
        {
            return;
        }
        // Puts the camera back after rendering, so game logic never sees the offset position.
        cam.transform.position = FxCtrl.camInitPos;
    }

    public void DoEndAction() {
        Destroy(gameObject);
    }
    public void StartCameraShake()
    {
        // Unsubscribing first keeps a restart from adding the handlers twice.
        StopCameraShake();
        Camera.onPreRender += new Camera.CameraCallback(this.OnCamPreRender);
        Camera.onPostRender += new Camera.CameraCallback(this.OnCamPostRender);
        shakeOffset = 0f;
        camIsShaking = true;
        shakeCoroutine = StartCoroutine(cShakeCam());
    }
    public void StopCameraShake()
    {
        camIsShaking = false;
        if (shakeCoroutine != null) {
            StopCoroutine(shakeCoroutine);
        }
        Camera.onPreRender -= new Camera.CameraCallback(this.OnCamPreRender);
        Camera.onPostRender -= new Camera.CameraCallback(this.OnCamPostRender);
    }

    private System.Collections.IEnumerator cAnimSpr () {
		if (shakeCam) {
			StartCameraShake();
		}
        // Frame 0 was set in Awake, so playback starts at 1. With 4 sprites and a 0.2 s interval,
        // frames 1–3 appear at 0.2, 0.4 and 0.6 s. Another 0.2 s passes before the wait for the
        // shake.
        for (int i = 1; i < animSpr.Count; i++) {
            yield return new WaitForSeconds(animInterval);
            thisSR.sprite = animSpr[i];
        }
        yield return new WaitForSeconds(animInterval);

        // Destruction waits until the shake has ended and the handlers are removed.
        while(camIsShaking) {
            yield return null;
        }
        
        DoEndAction();
    }

    private System.Collections.IEnumerator cLoopAnim () {
        float t = 0;
        int index = 0;
        // With animDuration 1 and interval 0.2, five frames are shown before the object is
        // destroyed.
        while (t < animDuration) {
            yield return new WaitForSeconds(animInterval);
            thisSR.sprite = animSpr[index];
            // Wraps back to the first sprite after the last one.
            index = index >= animSpr.Count - 1 ? 0 : index + 1;
            t += animInterval;
            Debug.Log($"time:{t}");
        }
        DoEndAction();
    }


    private System.Collections.IEnumerator cShakeCam () {
		yield return new WaitForSeconds(shakeDelay);

        float t = 0f;
        float sign = 1f;
        float step = 0f;
        float falloff = 0f;
        shakeOffset = 0f;

        int repeat = shakeRepeat;
        while (t < shakeDuration)
        {
            // A new offset is picked only once more than shakeStep seconds have gathered. A step
            // of 0 updates every frame.
            step += Time.deltaTime;
            if (step > shakeStep)
            {
                step = 0f;
                if (useFalloff)
                {
                    float distance = Vector3.Distance(targetCam.transform.position, transform.position);
                    // With falloffMin 10 and falloffMax 20, a distance of 15 gives 0.5. A distance
                    // of 10 or less gives 1, and 20 or more gives 0. At 0 the offset is not
                    // updated and keeps its last value.
                    falloff = 1 - Mathf.Clamp01((distance - falloffMin) / (falloffMax - falloffMin));
                }
                if (falloff > 0 || !useFalloff)
                {
                    // Shake towards final position
                    shakeOffset = Mathf.Lerp(useFalloff ? shakeStrength * falloff : shakeStrength, 0f, Mathf.Clamp01(t / shakeDuration)) * sign;
                    sign *= -1f;
                    // A new random angle is picked on every second update, when the sign turns
                    // positive again.
                    if (randomShakeAngle && sign > 0f)
                    {
                        shakeAngle = Random.Range(0f, 180f);
                    }
                }
            }
            t += Time.deltaTime;
            yield return null;

            // Each pass lasts shakeDuration. With shakeRepeat 3 the shake runs three passes, and
            // subtracting keeps the overshoot. The amplitude restarts at full strength on each
            // pass.
            if (t >= shakeDuration)
            {
                repeat--;
                if (repeat > 0)
                {
                    t -= shakeDuration;
                }
            }
        }

        shakeOffset = 0f;
        StopCameraShake();
    }
}
