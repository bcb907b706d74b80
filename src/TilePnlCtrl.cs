/*
 * Holds the grid of tile buttons for a dungeon floor and connects them to DngnMgr and PlayerMgr. A
 * click on a button reports its list index to DngnMgr.tileClicked. A drop hands the dragged item
 * to DngnMgr.itemDropped and, if accepted, removes it from the inventory or container it came from
 * and ends the drag. initPnl clears the buttons and hides the panel; setPnl fills them from a tile
 * list and fades the panel in.
 */
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class TilePnlCtrl : MonoBehaviour
{
    
    public CanvasGroup thisCG;
    public Transform tileBtnParent;
    public List<TileBtnCtrl> tileBtns= new List<TileBtnCtrl>();
    
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < tileBtns.Count; i++)
        {
            // The list index is the tile ID that both handlers report.
            int tileID = i;
            tileBtns[tileID].OnClick.Subscribe(_ =>
            {
                SingletonMonoBehaviour<DngnMgr>.Instance.tileClicked(tileID);
            });
            
            tileBtns[tileID].OnDropRx.Subscribe(_ =>
            {
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
                {
                    var dragItem = SingletonMonoBehaviour<PlayerMgr>.Instance.getDragItem();
                    // The item leaves its source only after DngnMgr accepts the drop; a refused
                    // drop never reaches dragDone.
                    if (SingletonMonoBehaviour<DngnMgr>.Instance.itemDropped(dragItem, tileID))
                    {
                        switch (dragItem.invType)
                        {
                            case InvType.inv: 
                                SingletonMonoBehaviour<PlayerMgr>.Instance.removeItemFromInv(dragItem); 
                                break;
                            case InvType.cntn:
                                SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.removeItemFromCntn(dragItem);
                                // Container removal is followed by an inventory button refresh;
                                // the inventory branch relies on removeItemFromInv alone.
                                SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
                                break;
                        }
                        
                        SingletonMonoBehaviour<PlayerMgr>.Instance.dragDone();
                    }
                }
            });
        }
    }
    
    public void initPnl()
    {
        for (int i = 0; i < tileBtns.Count; i++)
        {
            tileBtns[i].initBtn();
        }
        thisCG.alpha = 0.0f;
    }

    public void setPnl(List<TileAttr> tileList)
    {
        for (int i = 0; i < tileBtns.Count; i++)
        {
            // Buttons beyond the tile list's length keep their initBtn state.
            if (i < tileList.Count)
            {
                tileBtns[i].setBtn(tileList[i]);
            }
        }
        thisCG.DOFade(1.0f, 0.8f).SetEase(Ease.InCubic);
    }

    

    public void updateAllTiles(List<TileAttr> tileList)
    {
        // Unlike setPnl, this indexes tileList for every button, so the list must be at least as
        // long as tileBtns.
        for (int tileID = 0; tileID < tileBtns.Count; tileID++)
        {
            updateTileByID(tileID, tileList[tileID]);
        }
    }

    public void updateTileByID(int tileID, TileAttr ta)
    {
        tileBtns[tileID].updateBtn(ta);
    }

    public void animEnemyOnTileByID(int tileID)
    {
        tileBtns[tileID].atkAnim();
    }

    public int tGetClmNum()
    {
        // The column count is read from the grid layout's constraintCount.
        return tileBtnParent.GetComponent<GridLayoutGroup>().constraintCount;
    }
    
    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        GameMgr.tSetAllChildToList(tileBtnParent ,tileBtns);
        for (int i = 0; i < tileBtns.Count; i++)
        {
            // Each enemy canvas gets its list index as sorting order, so later tiles draw their
            // enemies above earlier ones.
            tileBtns[i].transform.Find("enemyImg").GetComponent<Canvas>().sortingOrder = i;
        }
    }
}
