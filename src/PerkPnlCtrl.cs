/*
 * Offers perks before a dungeon starts. setPnl shows the dungeon's localized name and description,
 * builds a fresh item for each entry in the player's perk list, fills the buttons and fades in.
 * Buying a perk spends stone and adds the item to the inventory. Buying or pressing enter fades
 * the panel out, and only when that fade completes does the stored dungeon start, the main menu
 * hide and the panel reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UniRx;
using Google2u;
public class PerkPnlCtrl : MonoBehaviour
{
    public CanvasGroup darkPnl;
    public CanvasGroup bgPnl;
    public TextMeshProUGUI dngnDesTMP;
    public Button enterBtn;
    public List<PerkBtnCtrl> perkBtns = new List<PerkBtnCtrl>();

    /// <summary>
    /// -1 means no dungeon is set; setPnl stores the id that fadeOutPnl later passes to startDngn.
    /// </summary>
    private int crntDngnID = -1;
    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < perkBtns.Count; i++)
        {
            int btnID = i;
            perkBtns[btnID].OnClick.Subscribe(x =>
            {
                // cnsmStone's result decides the purchase; on false an alert shows and the panel
                // stays open.
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmStone(x.price))
                {
                    SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(x, -1);
                    fadeOutPnl();
                }
                else
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("金钱不足", 1.4f);
                }
            });
        }
        enterBtn.OnClickAsObservable().Subscribe(x =>
        {
            fadeOutPnl();
        });
        
    }
    public void initPnl()
    {
        crntDngnID = -1;
        this.gameObject.SetActive(false);
    }
    public void setPnl(int dngnID)
    {
        crntDngnID = dngnID;
        // Looks up the row keyed by "dngn" plus the id, such as dngn2, and reads its name and
        // description at the current language index.
        var row = DngnData.Instance.GetRow("dngn" + dngnID);
        string desTxt = row._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()] + "\n";
        desTxt += "<size=60%>"+row._des[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
        dngnDesTMP.SetText(desTxt);

        List<ItemAttr> paList = new List<ItemAttr>();
        List<string> crntPerkTxtList = SingletonMonoBehaviour<PlayerMgr>.Instance.perkList;
        for (int i = 0; i < crntPerkTxtList.Count; i++)
        {
            ItemAttr ia = new ItemAttr();
            var itemRow = ItemData.Instance.GetRow(crntPerkTxtList[i]);
            // Container perks get a random size from 4 to 8, because the int overload of
            // Random.Range excludes the upper bound.
            if(itemRow._itemType == "cntn")
            {
                CntnAttr ca = new CntnAttr();
                ca.setItemAttr(itemRow, 1);
                ca.setCntnSize(Random.Range(4, 9));
                ia = ca;
            }
            else
            {
                ia.setItemAttr(itemRow, 1);
            }
            paList.Add(ia);
        }
        // Buttons beyond the perk count are reset and hidden; perks beyond the button count get no
        // button.
        for(int i = 0; i < perkBtns.Count; i++)
        {
            if(i < paList.Count)
            {
                perkBtns[i].setBtn(paList[i]);
            }
            else
            {
                perkBtns[i].initBtn();
            }
        }
        fadeInPnl();
    }
    public void closePnl() 
    { 
        initPnl(); 
    }
    public void fadeInPnl()
    {
        darkPnl.alpha = 0f;
        bgPnl.alpha = 0f;
        // Clicks stay blocked until the dark layer has faded in and the front panel begins its own
        // fade.
        bgPnl.blocksRaycasts = false;
        gameObject.SetActive(true);
        darkPnl.DOFade(1f, 0.4f)
            .OnComplete(delegate () {
                bgPnl.DOFade(1f, 0.4f);
                bgPnl.blocksRaycasts = true;
            });
    }
    public void fadeOutPnl()
    {
        // Blocking raycasts first prevents a second purchase or enter press during the fade.
        bgPnl.blocksRaycasts = false;        
        bgPnl.DOFade(0f, 0.4f)
            .OnComplete(delegate (){
                  SingletonMonoBehaviour<DngnMgr>.Instance.startDngn(crntDngnID);
                  SingletonMonoBehaviour<ViewMgr>.Instance.showMainMenu(false);
                  closePnl();
            });
    }
}
