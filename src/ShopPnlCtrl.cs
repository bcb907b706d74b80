/*
 * Drives the shop panel: character unlock buttons bought with stones and a list of in-app purchase
 * labels. Button index i maps to character ID i+1; a click checks unlock state with PlayerMgr,
 * spends the cost through cnsmStone, and on success unlocks, refreshes the buttons, saves and
 * shows an alert. setPnl refreshes both lists before activating the panel, and closing deactivates
 * it. Names and costs come from table rows indexed by character ID, with names picked by the
 * game's language index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ShopPnlCtrl : MonoBehaviour
{
    public Button backBtn;
    public Transform charShopBtnParent;
    public Transform iapShopBtnParent;
    public TextMeshProUGUI iapDesTMP;
    [HideInInspector]public List<ShopBtnCtrl> charShopBtns = new List<ShopBtnCtrl>();
    public List<TextMeshProUGUI> iapShopTMPs = new List<TextMeshProUGUI>();
    
    // Start is called before the first frame update
    void Start()
    {
        backBtn.OnClickAsObservable().Subscribe(_ =>
        {
            closePnl();
        });
        
        for (int i = 0; i < charShopBtns.Count; i++)
        {
            // A per-iteration copy gives each lambda its own button index instead of the shared
            // loop variable.
            int btnID = i;
            var charID = btnID + 1;//helpSlots stac 0-6 and id 1-7
            charShopBtns[btnID].OnClick.Subscribe(_ =>
            { 
                // Already unlocked characters show an alert and spend nothing.
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.charIsUnlocked(charID))
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("已经解锁。");
                    return;
                }
                
                // Unlocking, refreshing and saving happen only when cnsmStone returns true;
                // otherwise a shortage alert is shown.
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmStone(getCharCost(charID)))
                {
                    SingletonMonoBehaviour<PlayerMgr>.Instance.unlockChar(charID);
                    updateCharShopBtns();
                    // Saves right after the unlock and the button refresh.
                    SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg($"{getCharName(charID)}被解锁了。");                    
                }
                else
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("草结晶不足");                    
                }
                
            });
        }
    }

    

    public void initPnl()
    {
        gameObject.SetActive(false);
    }

    public void setPnl()
    {
        updateCharShopBtns();
        updateIAPShopBtns();
        gameObject.SetActive(true);
    }

    public void updateCharShopBtns()
    {
        for (int i = 0; i < charShopBtns.Count; i++)
        {
            var charID = i + 1;//helpSlots stac 0-6 and id 1-7
            var shopStr = $"解锁{getCharName(charID)}\n";
            if (SingletonMonoBehaviour<PlayerMgr>.Instance.charIsUnlocked(charID))
            {
                shopStr += "<#f80>已获得";
            }
            else
            {
                // Locked characters show a sprite tag followed by the cost, e.g. a cost of 300
                // gives "<sprite=267>300".
                shopStr += $"<sprite=267>{getCharCost(charID)}";
            }
            // The first sprite of the character's sprite array becomes the button image.
            charShopBtns[i].setBtn(SingletonMonoBehaviour<DBMgr>.Instance.getCharSprArray(charID).First(), shopStr);           
        }
    }
    
    public void updateIAPShopBtns()
    {
        for (int i = 0; i < iapShopTMPs.Count; i++)
        {
            var iapShopTMP = iapShopTMPs[i];
            // Label i reads row i of the IAP table, so the table needs at least as many rows as
            // iapShopTMPs; name and description are joined by a newline and a color tag.
            var shopStr = Google2u.IAPData.Instance.Rows[i]._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()]+"\n<#f80>"+Google2u.IAPData.Instance.Rows[i]._des[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
            iapShopTMP.SetText(shopStr);
        }
        iapDesTMP.SetText("如果氪金的话，不论金额多少\n游戏中的广告都将不再显示。");
    }
    
    public void closePnl()
    {
        initPnl();
    }

    string getCharName(int charID)
    {
        // Rows are indexed directly by character ID, so the shop buttons read rows 1 upward.
        return Google2u.CharData.Instance.Rows[charID]._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
    }

    public int getCharCost(int charID)
    {
        return Google2u.CharData.Instance.Rows[charID]._cost;
    }

    /// <summary>
    /// Editor context-menu helper that refills both lists from the children of their parent
    /// transforms.
    /// </summary>
    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        GameMgr.tSetAllChildToList(charShopBtnParent ,charShopBtns);
        GameMgr.tSetAllChildToList(iapShopBtnParent ,iapShopTMPs);
    }
}
