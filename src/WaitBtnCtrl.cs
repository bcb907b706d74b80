/*
 * Turns presses on a wait button into counts on OnLongPressed. A quick tap emits 0, while holding
 * emits 1, 2, 3 and so on, the first after 0.6 seconds and then one every 0.04 seconds. Releasing
 * after a hold, or an attack from DngnMgr during one, stops the timer and calls
 * ViewMgr.endOverwrite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UniRx;

public class WaitBtnCtrl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private int pressNum = 0;
    private Subject<int> longPressSbj = new Subject<int>();


    private IDisposable btnTimer;

    public IObservable<int> OnLongPressed => longPressSbj;

    void Start()
    {
        // Fires only while a hold has already emitted at least once.
        SingletonMonoBehaviour<DngnMgr>.Instance.OnAttacked.Where(_ => pressNum > 0).Subscribe(_ =>
        {
            btnTimer.Dispose();
            SingletonMonoBehaviour<ViewMgr>.Instance.endOverwrite();
            return;
        });
    }
    
    public void OnPointerDown(PointerEventData eventData)
    {
        
        if (btnTimer != null)
        {
            // Disposing the earlier timer keeps only one counter running per press.
            btnTimer.Dispose();
        }
        pressNum = 0;
        btnTimer = Observable.Timer(System.TimeSpan.FromSeconds(0.6f),System.TimeSpan.FromSeconds(0.04f)).Subscribe(_ =>
        {
            pressNum++;
            longPressSbj.OnNext(pressNum);
        });
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (btnTimer != null)
        {
            btnTimer.Dispose();
        }

        // A release before the first 0.6-second tick counts as a tap and emits 0.
        if (pressNum == 0)
        {
            longPressSbj.OnNext(0);
        }
        else
        {
            SingletonMonoBehaviour<ViewMgr>.Instance.endOverwrite();
        }
        pressNum =0;
    }
}
