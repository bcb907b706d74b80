/*
 * Drives the grid of menu tiles and their labels. Start subscribes to each tile's click. A tile
 * still covered by grass only has its grass cut, with an effect shown through ViewMgr; a bare tile
 * passes its menu entry to meinMenuSelected. That method maps the entry to a panel or a popup,
 * checking dungeon unlocks with DngnMgr. The ResetInspector context-menu command fills the tile
 * and label lists from child objects.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UniRx;
public class MenuTilePnlCtrl : MonoBehaviour
{
    public Transform menuTileBtnParent;
    public Transform labelTMPParent;
    public List<MenuTileBtnCtrl> menuTileBtns = new List<MenuTileBtnCtrl>();
    public List<TextMeshProUGUI> labelTMPs = new List<TextMeshProUGUI>();
    private void Start()
    {
        for (int i = 0; i < menuTileBtns.Count; i++)
        {
            // Copies the loop index so each closure keeps its own tile number instead of sharing
            // i.
            int tileID = i;
            menuTileBtns[tileID].OnClick.Subscribe(x =>
            {
                // The grass check runs at click time, so the first click on a grassy tile only
                // clears the grass and a later click selects the menu.
                if (menuTileBtns[tileID].HasGrass)
                {
                    cutGrass(tileID);
                }
                else
                {
                    meinMenuSelected(x, tileID);
                }
            });
        }
    }
    public void cutGrass(int tileID)
    {
        if (menuTileBtns[tileID].cutGrass() == true)
        {
            SingletonMonoBehaviour<ViewMgr>.Instance.showGrassFxOnMenuTile(tileID);
        }
    }
    public void initTiles()
    {
        for (int i = 0; i < menuTileBtns.Count; i++)
        {
            menuTileBtns[i].initBtn();
        }
    }
    public void setTile(int tileID, bool grs, bool obj, bool stair, MainMenu menu = MainMenu.None)
    {
        menuTileBtns[tileID].setBtn(grs, obj, stair, menu);
    }
    public void showLabelTMP(int index, string str, bool isOn = true)
    {
        // Out-of-range indexes are logged and ignored instead of throwing.
        if(index < 0 || labelTMPs.Count <= index)
        {
            Debug.Log("wrong index:"+index);
            return;
        }
        labelTMPs[index].SetText(str);
        labelTMPs[index].gameObject.SetActive(isOn);
    }
    public void meinMenuSelected(MainMenu menu, int tileID)
    {
        // MainMenu values without a case, such as None, do nothing.
        switch (menu)
        {
            // The enum value cast to int serves as the dungeon id for both the unlock check and
            // the perk panel.
            case MainMenu.Dngn0:
            case MainMenu.Dngn1:
            case MainMenu.Dngn2:
                if (SingletonMonoBehaviour<DngnMgr>.Instance.dngnIsUnlocked((int)menu))
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showPerkPnl((int)menu);
                }
                else
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnMenuTile(tileID, "Locked");
                }
                break;
            // These dungeons only ever show a popup: "Not ready" when unlocked and "Locked"
            // otherwise.
            case MainMenu.Dngn3:
            case MainMenu.Dngn4:
            case MainMenu.Dngn5:
                if (SingletonMonoBehaviour<DngnMgr>.Instance.dngnIsUnlocked((int)menu))
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnMenuTile(tileID, "Not ready");
                }
                else
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnMenuTile(tileID, "Locked");
                }
                break;
            case MainMenu.Shop:
                SingletonMonoBehaviour<ViewMgr>.Instance.showShopPnl();
                break;
            case MainMenu.Settings:
                SingletonMonoBehaviour<ViewMgr>.Instance.showSettingsPnl();
                break;
        }
    }

    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        GameMgr.tSetAllChildToList(menuTileBtnParent, menuTileBtns);
        GameMgr.tSetAllChildToList(labelTMPParent, labelTMPs);
        for (int i = 0; i < menuTileBtns.Count; i++)
        {
            // Alternates grass sprites by tile parity; for example, tile 3 gets sprite 1 and tile
            // 4 gets sprite 0.
            menuTileBtns[i].grassImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getGrassSpr(i % 2);
        }
    }
}
