/*
 * Shows the end-of-run result, score and stone reward. setPnl computes the reward, grants and
 * saves it at once, then fades in. A purchase doubles the reward before it is granted; otherwise a
 * ready video ad offers to double it. When AdMgr reports a rewarded video, the same amount is
 * granted once more and the shown figure doubles. Back closes the panel and returns to the main
 * menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;
using UniRx;
using DG.Tweening;
public class ResultPnlCtrl : MonoBehaviour
{
    public CanvasGroup darkPnl;
    public CanvasGroup bgPnl;
    public ActorImgCtrl charImg;
    public TextMeshProUGUI resultTMP;
    public TextMeshProUGUI scoreTMP;
    public TextMeshProUGUI rewardTMP;
    public Button backBtn;
    public Button videoAdBtn;

    private int crntScore = 0;
    /// <summary>
    /// Guards the ad reward so that repeated reward events pay out only once per result.
    /// </summary>
    private bool isDoubled = false;
    private int rewardStone;
    // Start is called before the first frame update
    void Start()
    {
        backBtn.OnClickAsObservable().Subscribe(x =>
        {
            closePnl();
            SingletonMonoBehaviour<DngnMgr>.Instance.backToMainMenu();
        });
        videoAdBtn.OnClickAsObservable().Subscribe(x =>
        {
            SingletonMonoBehaviour<AdMgr>.Instance.showAdmobVideo();
        });
        SingletonMonoBehaviour<AdMgr>.Instance.OnVideoRewarded.Subscribe(x =>
        {
            if (!isDoubled)
            {
                // Grants rewardStone a second time before doubling the figure; for example, 24
                // granted twice shows 48.
                SingletonMonoBehaviour<PlayerMgr>.Instance.addFreeStone(rewardStone);
                SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
                rewardStone *= 2;
                updateRewardTMP();
                videoAdBtn.gameObject.SetActive(false);
                isDoubled = true;
            }            
        });
    }

    public void initPnl()
    {
        resultTMP.SetText(string.Empty);
        scoreTMP.SetText(string.Empty);
        rewardTMP.SetText(string.Empty);
        crntScore = 0;
        isDoubled = false;
        videoAdBtn.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
    public void setPnl(string result, int score)
    {
        resultTMP.SetText(result);
        isDoubled = false;
        charImg.setSpr(SingletonMonoBehaviour<DBMgr>.Instance.getCharSprArray(SingletonMonoBehaviour<PlayerMgr>.Instance.getCrntCharID()).ToList());
        
        crntScore = score;
        scoreTMP.SetText("Score\n"+ crntScore);
        // Integer division: a score of 123 gives 24 stones.
        rewardStone = crntScore / 5;

        // playTime goes up by one each time a result is shown.
        SingletonMonoBehaviour<PlayerMgr>.Instance.playTime++;
        // With a purchase, the reward doubles before it is granted, for example from 24 to 48, and
        // no ad is offered.
        if (SingletonMonoBehaviour<IAPMgr>.Instance.hasPurchased)
        { 
            rewardStone *= 2; 
            videoAdBtn.gameObject.SetActive(false); 
        }
        else if (SingletonMonoBehaviour<AdMgr>.Instance.VideoAdIsReady)
        { 
            videoAdBtn.gameObject.SetActive(true); 
        }
        updateRewardTMP();
        SingletonMonoBehaviour<PlayerMgr>.Instance.addFreeStone(rewardStone);
        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();

        darkPnl.alpha = 0f;
        bgPnl.alpha = 0f;
        bgPnl.blocksRaycasts = false;
        gameObject.SetActive(true);
        darkPnl.DOFade(1f, 1.2f).
            OnComplete(delegate () {
                bgPnl.DOFade(1f, 0.4f);
                bgPnl.blocksRaycasts = true;
            });
    }
    private void updateRewardTMP()
    {
        rewardTMP.SetText(string.Format("<sprite=267>{0}", rewardStone));
    }
    public void closePnl()
    {
        initPnl();
    }
}
