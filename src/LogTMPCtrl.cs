/*
 * Shows a scrolling message log in two text fields: the newest line in newLogTMP and up to four
 * older lines in oldLogTMP. Log queues strings and starts a single coroutine that drains the queue
 * one entry per delay. Each step shifts the five-slot history and replays a slide-up tween.
 * overwriteLog replaces only the displayed newest line, and endOverwrite stores it in slot 0 so
 * the next shift carries it into the history.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
public class LogTMPCtrl : MonoBehaviour
{
    private string logStrOW;
    private Queue<string> logQueue = new Queue<string>();
    /// <summary>
    /// Slot 0 holds the newest line and slots 1 to 4 the older ones; updateLog moves each entry one
    /// slot down, so the oldest drops off.
    /// </summary>
    private string[] logStrList = new string[5];
    private Vector3 originalPos = new Vector3(0f, 6f, 0f);
    public TextMeshProUGUI newLogTMP;
    public TextMeshProUGUI oldLogTMP;
    private bool isWorking;
    private float logSpd = 0.3f;
    private Coroutine logCoroutine;
    public void Log(string str)
    {
        // Skipped while inactive, since a coroutine cannot be started on an inactive object.
        if (!this.gameObject.activeInHierarchy) { return; }
        logQueue.Enqueue(str);
        // isWorking keeps a second drain coroutine from starting while one is already running.
        if (!isWorking)
        {
            isWorking = true;
            logCoroutine = StartCoroutine(LogAsync());
        }
    }
    public void overwriteLog(string str)
    {
        if (!this.gameObject.activeInHierarchy) { return; }
        logStrOW = str;
        newLogTMP.SetText(logStrOW);
    }
    public void endOverwrite()
    {
        // The next updateLog shifts this slot into the older lines, so the overwritten text joins
        // the history.
        logStrList[0] = logStrOW;
    }
    public IEnumerator LogAsync()
    {
        while (logQueue.Count != 0)
        {
            // With more than five entries waiting, each step waits 0.05 s instead of 0.3 s; the
            // same value sets the tween length in animOldLogTMP.
            logSpd = (logQueue.Count > 5) ? 0.05f : 0.3f;
            updateLog(logQueue.Dequeue());
            yield return new WaitForSeconds(logSpd);
        }
        isWorking = false;
        yield break;
    }
    public void updateLog(string str)
    {
        for (int i = logStrList.Length - 1; i > 0; i--)
        { logStrList[i] = logStrList[i - 1]; }
        logStrList[0] = str;
        logStrOW = logStrList[0];
        newLogTMP.SetText(logStrList[0]);
        string result = string.Empty;
        // Each older entry is prepended, so slot 4 becomes the first line and slot 1 the last,
        // followed by a trailing newline.
        for (int i = 1; i < logStrList.Length; i++)
        { result = logStrList[i] + "\n" + result; }
        oldLogTMP.SetText(result);
        animOldLogTMP();
    }
    public void animOldLogTMP()
    {
        // Drops the old text down, then tweens its local Y back up over logSpd to give a scroll-up
        // effect.
        oldLogTMP.GetComponent<RectTransform>().anchoredPosition = Vector3.down * 2f;
        oldLogTMP.transform.DOLocalMoveY(originalPos.y, logSpd).SetEase(Ease.OutCubic).OnComplete(delegate ()
        {
            oldLogTMP.GetComponent<RectTransform>().anchoredPosition = originalPos;
        });
    }
    public void clearLog()
    {
        // The running coroutine is stopped before isWorking is reset, so a later Log call cannot
        // leave two drain loops running.
        if (logCoroutine != null)
        {
            StopCoroutine(logCoroutine);
        }
        isWorking = false;
        logQueue.Clear();
        for (int i = 0; i < logStrList.Length; i++)
        {
            logStrList[i] = string.Empty;
        }
        newLogTMP.SetText(string.Empty);
        oldLogTMP.SetText(string.Empty);
    }
    public void clearQueue()
    {
        logQueue.Clear();
    }
    private void OnDisable()
    {
        clearLog();
    }
}
