/*
 * Animates a small face that briefly leans toward where the screen is held and blinks at random.
 * Touch events from SimplyTouch set a target point and restart a frame counter, and Update eases
 * the face and Eyes toward that point or back to their start positions. StartFinalBlink freezes
 * Update and runs a shaking, sinking coroutine, while RemoveEyes squashes the face and then
 * deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniBlobFace : MonoBehaviour {

    Vector3 touchPos;
    public Transform Eyes;

    Transform trans;
    Vector3 orgPos;
    Vector3 eyesOrgPos;

    int countDown;

    // control of blinking
    float blinkTime;

    bool isFinalBlinking = false;

    void Start() {

        SimplyTouch.Instance.OnTouch += OnTouch;

        trans = transform;
        orgPos = trans.localPosition;
        eyesOrgPos = Eyes.localPosition;

        // A high start value keeps the face at rest until the first held touch.
        countDown = 9999;

        ResetBlink();
    }

    void OnDestroy() {
        if (SimplyTouch.Instance != null) SimplyTouch.Instance.OnTouch -= OnTouch;
    }
	
    void ResetBlink() {
        blinkTime = Random.Range(2f, 10f);
    }

    void OnTouch(List<STTouch> touches) {

        foreach(STTouch touch in touches) {
            if(touch.State == STTouchState.Hold) {
                // Only Hold touches update the target, so the last held point is kept after
                // release.
                touchPos = touch.ScreenPositionAtDepthOnPlane(0f, null);
                countDown = 0;
            }
        }
    }

    void Update() {

        if (isFinalBlinking)
            return;

        // control the blinking time
        blinkTime -= Time.deltaTime;
        if(blinkTime < 0f) {
            StartCoroutine(Blink());
            ResetBlink();
        }

        countDown++;

        // Counted in frames, not seconds: the face looks for 120 Update calls after the last hold.
        bool looking = (countDown < 120);

        // This points from the touch to the face, so subtracting it below moves the face toward
        // the touch.
        Vector3 lookDir = trans.TransformDirection((trans.position - touchPos).normalized);
        lookDir.z = 0f;

        Vector3 pos = trans.localPosition;
        // Each frame closes 10% of the remaining gap, e.g. a gap of 0.1 becomes 0.09.
        pos += ((looking ? orgPos - lookDir * 0.1f : orgPos) - pos) * 0.1f;
        trans.localPosition = pos;

        pos = Eyes.localPosition;
        pos += ((looking ? eyesOrgPos - lookDir * 0.05f : eyesOrgPos) - pos) * 0.1f;
        Eyes.localPosition = pos;
    }

    IEnumerator Blink() {
        SetBlinkSize(0.2f);
        yield return new WaitForSeconds(0.12f);
        SetBlinkSize(1f);
    }

    void SetBlinkSize(float amount) {
        Vector3 scale = trans.localScale;
        // Y is derived from x, so an amount of 1 restores y to equal x.
        scale.y = scale.x * amount;
        trans.localScale = scale;
    }

    public void StartFinalBlink() {
        // Stopping Update keeps its easing from overwriting the shake positions.
        isFinalBlinking = true;
        StartCoroutine(FinalBlink());
    }

    public void RemoveEyes() {
        SetBlinkSize(0.15f);
        StartCoroutine(DelayedRemoveEyes());
    }

    IEnumerator DelayedRemoveEyes() {
        yield return new WaitForSeconds(0.05f);
        gameObject.SetActive(false);
    }

    IEnumerator FinalBlink() {

        bool isBlinking = false;

        float shakeDir = 1f;
        float shakeInterval = 0.15f;

        float t = 0f;
        // t grows by one frame's delta per step, not by the wait, so the loop outlasts three
        // seconds.
        while (t < 3f) {
            t += Time.deltaTime;
            trans.localPosition = orgPos + Vector3.right * shakeDir * 0.07f - Vector3.up * t * 0.3f;
            shakeDir *= -1f;
            // The wait shrinks by 0.01 per step from 0.15 to a floor of 0.04, and the squash
            // starts once it is near 0.09.
            shakeInterval = Mathf.Max(shakeInterval - 0.01f, 0.04f);

            if (!isBlinking && shakeInterval <= 0.09f) {
                isBlinking = true;
                SetBlinkSize(0.15f);
            }

            yield return new WaitForSeconds(shakeInterval);
        }
    }
}
