/*
 * A container item that holds other items in numbered slots up to maxCntnSize. addItemToCntn
 * either takes a requested slot or finds the lowest free one, stamps the item with that slot and
 * the cntn inventory type, and only then appends it to itemList.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 容器物件的数据
/// </summary>
public class CntnAttr : ItemAttr {

    public bool IsOpened;
    public int maxCntnSize;

    public List<ItemAttr> itemList = new List<ItemAttr> ();

    public int Count {
        get { return itemList.Count; }
    }

    public CntnAttr () {
    }

    public void setCntnSize (int size) {
        maxCntnSize = size;
    }

    /// <summary>
    /// ある袋にアイテムを追加.
    /// </summary>
    /// <param name="ia">Ia.</param>
    /// <param name="slot">Slot.</param>
    public bool addItemToCntn (ItemAttr ia, int slot = -1) { //slot:-1はこっちでslotを取る
        //容器が勝手に自分の中に入れないように，Checkを入れる
        if (ia.itemType == ItemType.cntn) {
            SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg ("无法装入", 1.4f);
            return false;
        }

        bool canAdd = true;

        // A requested slot is refused only when a stored item already holds it.
        if (slot >= 0) {
            if (tSlotHasItem(slot)) {
                canAdd = false;
            } else {
                ia.setInvSlot (slot, InvType.cntn);
            }
        } else {
            int newSlot = tGetEmptyInvSlot();
            if (newSlot < 0) {
                canAdd = false;
            } else {
                ia.setInvSlot (newSlot, InvType.cntn);
            }
        }

        // On failure the item is not added; the alert above is shown only for containers, so a
        // full container or a taken slot just returns false.
        if (canAdd) {
            itemList.Add (ia);
        }

        return canAdd;

    }

    /// <summary>
    /// Returns the lowest free slot, or -1 when full. Example: size 4, slots 0 and 2 taken gives 1.
    /// Every stored item's slot must lie in 0..maxCntnSize-1 to index slotTaken.
    /// </summary>
    private int tGetEmptyInvSlot () {
        // An empty container returns slot 0 straight away.
        if (itemList.Count <= 0) {
            return 0;
        }

        int[] slotTaken = new int[maxCntnSize];
        for (int i = 0; i < itemList.Count; i++) {
            slotTaken [itemList [i].getInvSlot ()] = 1;
        }

        int newSlot = -1;
        for (int j = 0; j < slotTaken.Length; j++) {
            if (slotTaken [j] == 0) {
                newSlot = j;
                break;
            }
        }

        return newSlot;
    }

    private bool tSlotHasItem (int slot) {
        // Counts stored items whose slot equals the one asked for.
        int c = itemList.Count (x => x.getInvSlot () == slot);
        return (c > 0);
    }

}
