/*
 * A confirmation panel for giving up a run. setPnl fades in a dark layer and then the front panel,
 * which accepts clicks only once its fade starts. OK closes the panel and tells DngnMgr the player
 * gives up, cancel only closes it, and how-to closes it and opens the how-to-play view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using TMPro;
public class PlayerMenuPnlCtrl : MonoBehaviour
{
    public CanvasGroup darkPnl;
    public CanvasGroup bgPnl;
    public TextMeshProUGUI msgTMP;
    public Button okBtn;
    public Button ngBtn;
    public Button howtoBtn;
    void Start()
    {
        okBtn.OnClickAsObservable().Subscribe(x =>
        {
            closePnl();
            SingletonMonoBehaviour<DngnMgr>.Instance.playerGiveUp();
        });
        ngBtn.OnClickAsObservable().Subscribe(x =>
        { 
            closePnl(); 
        });
        howtoBtn.OnClickAsObservable().Subscribe(x =>
        { 
            closePnl(); 
            SingletonMonoBehaviour<ViewMgr>.Instance.showHowToPlay(); 
        });
    }
    public void initPnl()
    {
        this.gameObject.SetActive(false);
    }
    public void setPnl()
    {
        darkPnl.alpha = 0f;
        bgPnl.alpha = 0f;
        bgPnl.blocksRaycasts = false;
        gameObject.SetActive(true);
        darkPnl.DOFade(1f, 0.4f)
            .OnComplete(delegate () {
                bgPnl.DOFade(1f, 0.2f);
                bgPnl.blocksRaycasts = true;
            });
    }
    public void closePnl()
    {
        initPnl();
    }
}
