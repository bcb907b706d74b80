/*
 * Runs a panel where equipment is merged. setPnl opens it with a merge item and a material
 * capacity. Dropping a dragged item on the background first sets the base item, then adds
 * materials, each taken out of the inventory or container it came from. The merge button adds each
 * material's forgeNum and mods onto the base item and puts it in the inventory, while cancel puts
 * every held item back. Both paths end in initPnl, which clears the state and hides the panel,
 * with drag state kept in PlayerMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using Google2u;
using UniRx;
using UniRx.Triggers;

public class MergePnlCtrl : MonoBehaviour
{
    public TextMeshProUGUI mergeTMP;
    public Image bgImg;
    public InvBtnCtrl mergeItemBtn;
    public InvBtnCtrl baseBtn;
    public List<InvBtnCtrl> matBtns;
    public Button cancelBtn;
    public Button doMergeBtn;

    /// <summary>
    /// mergeItem comes from setPnl, baseItem from the first accepted drop, and matItemList from
    /// later drops, up to capacity.
    /// </summary>
    public ItemAttr mergeItem = null;
    public ItemAttr baseItem = null;
    public List<ItemAttr> matItemList = new List<ItemAttr>();
    public int capacity = 0;
    /// <summary>
    /// An item whose itemType is none counts as no base item.
    /// </summary>
    public bool HasBaseItem => (baseItem != null && baseItem.itemType != ItemType.none);

    private void Start()
    {
        // Turns the drop area green only while something is being dragged over it; pointer exit
        // during a drag turns it white again.
        bgImg.OnPointerEnterAsObservable().Where(x => SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
            .Subscribe(x =>
            {
                bgImg.color = Color.green;
            });
        // A drop fills the base slot until a base item exists and goes to the materials after
        // that; the colour resets either way.
        bgImg.OnDropAsObservable().Subscribe(x =>
        {
            if (!HasBaseItem)
            {
                setBaseItem();
            }
            else
            {
                setMatItem();
            }
            bgImg.color = Color.white;
        });
        bgImg.OnPointerExitAsObservable().Where(x => SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
            .Subscribe(x =>
            {
                bgImg.color = Color.white;
            });
        cancelBtn.OnClickAsObservable().Subscribe(x =>
        {
            // Cancel returns the merge item, the base item and every material to the inventory
            // before clearing the panel.
            if (mergeItem != null) { SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(mergeItem, -1); }
            if (HasBaseItem) { SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(baseItem, -1); }
            for (int i = 0; i < matItemList.Count; i++) { SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(matItemList[i], -1); }
            closePnl();
        });
        doMergeBtn.OnClickAsObservable().Subscribe(x =>
        {
            // Merging needs a base item and at least one material; otherwise an alert shows and
            // the panel stays open.
            if (!HasBaseItem)
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("No Base Item", 1.4f);
            }
            else if (matItemList.Count == 0)
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("No Mat Item", 1.4f);
            }
            else
            {
                doMerge();
                closePnl();
            }
        });
    }
    public void initPnl()
    {
        mergeItem = null;
        baseItem = null;
        capacity = 0;
        matItemList.Clear();
        mergeItemBtn.initBtn();
        mergeTMP.SetText(string.Empty);
        baseBtn.initBtn();
        baseBtn.gameObject.SetActive(false);
        matItemList.Clear();
        updateMatBtns();
        gameObject.SetActive(false);
    }
    public void setPnl(ItemAttr mergeItem, int matNum)
    {
        this.mergeItem = mergeItem;
        capacity = matNum;
        mergeItemBtn.setBtn(mergeItem);
        updateMatBtns();
        mergeTMP.SetText("请放入作为合成基础的道具");
        gameObject.SetActive(true);
    }
    public void closePnl()
    {
        initPnl();
    }
    public void setBaseItem()
    {
        if (SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
        {
            ItemAttr ia = SingletonMonoBehaviour<PlayerMgr>.Instance.getDragItem();
            // Only equipment is accepted as a base; anything else shows an alert and is left where
            // it was dragged from.
            if (ia.itemType != ItemType.eqp)
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("无法合成装备以外的物品。", 1.4f);
                return;
            }
            baseItem = ia;
            // The item is removed from the store its invType names, and the container path also
            // refreshes the inventory buttons; any other invType removes nothing.
            switch (ia.invType)
            {
                case InvType.inv:
                    SingletonMonoBehaviour<PlayerMgr>.Instance.removeItemFromInv(ia);
                    break;
                case InvType.cntn:
                    SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.removeItemFromCntn(ia);
                    SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
                    break;
            }
            SingletonMonoBehaviour<PlayerMgr>.Instance.dragDone();
        }
        // Runs even when nothing is dragged, redisplaying the current baseItem.
        baseBtn.setBtn(baseItem);
        baseBtn.gameObject.SetActive(true);
        mergeTMP.SetText("请放入作为材料的道具");
    }
    public void setMatItem()
    {
        // The capacity check comes first; for example, with capacity 3 the fourth drop gets the
        // Full alert, and with capacity 0 every material drop does.
        if(matItemList.Count >= capacity)
        {
            SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Full", 1.4f);
            return;
        }
        if (SingletonMonoBehaviour<PlayerMgr>.Instance.HasDragItem)
        {
            ItemAttr ia = SingletonMonoBehaviour<PlayerMgr>.Instance.getDragItem();
            // Non-equipment is rejected silently here, unlike in setBaseItem.
            if (ia.itemType != ItemType.eqp)
            {
                return;
            }
            // A material must have the same eqpType as the base item.
            if(baseItem.eqpType != ia.eqpType)
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Wrong item type.", 1.4f);
                return;
            }
            matItemList.Add(ia);
            switch (ia.invType)
            {
                case InvType.inv:
                    SingletonMonoBehaviour<PlayerMgr>.Instance.removeItemFromInv(ia);
                    break;
                case InvType.cntn:
                    SingletonMonoBehaviour<PlayerMgr>.Instance.cntnPnl.removeItemFromCntn(ia);
                    SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
                    break;
            }
            SingletonMonoBehaviour<PlayerMgr>.Instance.dragDone();
            updateMatBtns();
        }
        // Once the list reaches capacity, for example on the third drop with capacity 3, the
        // prompt asks the player to press the merge button.
        if (matItemList.Count >= capacity)
        {
            mergeTMP.SetText("请点击合成按钮");
        }
    }
    public void updateMatBtns()
    {
        // Shows one button per material in order and hides the rest; materials beyond
        // matBtns.Count get no button.
        for (int i = 0; i < matBtns.Count; i++)
        {
            if (i < matItemList.Count)
            {
                matBtns[i].setBtn(matItemList[i]);
                matBtns[i].gameObject.SetActive(true);
            }
            else
            {
                matBtns[i].initBtn();
                matBtns[i].gameObject.SetActive(false);
            }
        }
    }
    public void doMerge()
    {
        for (int i = 0; i < matItemList.Count; i++)
        {
            // Example: a base forgeNum of 2 with materials of 1 and 3 ends at 6, and every mod of
            // every material goes through addMod.
            baseItem.forgeNum += matItemList[i].forgeNum;
            foreach(ModType mod in matItemList[i].modList) 
            { 
                baseItem.addMod(mod); 
            }
        }
        SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(baseItem, -1);
    }
}
