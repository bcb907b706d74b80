/*
 * Spawns and tracks on-screen entities: text popups, effect objects and draggable item images,
 * each copied from a prefab set in the inspector and placed under the Popups or Fx parent. Every
 * creation path goes through tInstantiatePrefab, which names, parents and positions the copy; the
 * caller then fetches the controller component and starts it. Effect and drag objects are recorded
 * in fxObjList and drgItemList so they can later be moved or destroyed as a group, while popups
 * are not recorded. Popup positions are first converted from world space into canvas-local space
 * through the main camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

///==========

public class EntityMgr : SingletonMonoBehaviour<EntityMgr>{

    ////=========
    /// Field

    [Header("Parents")]
    public RectTransform canvas;
    public Transform Popups;
    public Transform Fx;

    [Header("Prefabs")]
    public GameObject popupTMPPrefab;
    public GameObject drgItemPrefab;
    /// <summary>
    /// createFxObj indexes this list, so the index it receives must fall inside it.
    /// </summary>
    public List<GameObject> fxObjPrefab = new List<GameObject>();

    [Header("Entities")]
    public List<GameObject> fxObjList = new List<GameObject>();
    public List<GameObject> drgItemList = new List<GameObject>();

    /// << public projective methods >> ///
    //=========

    public void createPopupTMP(string str, Vector3 pos, float delay = 0f) {
        // The world position becomes a point in the canvas's local rectangle, which is then used
        // as the popup's localPosition under Popups.
        pos = getUguiPosOnTargetWhenCamera(pos, Vector3.zero);
        GameObject go = tInstantiatePrefab(
            "popup", popupTMPPrefab, Popups, pos
        );
        PopupTMPCtrl popupCtrl = go.GetComponent<PopupTMPCtrl>();
        popupCtrl.setPopup(str, delay);
    }

    public void createFxObj(int index, Vector3 pos, 
                bool reverse = false, float loop = 0f) {
        // Indices that are negative or past the end are logged and ignored instead of throwing.
        if(index < 0 || fxObjPrefab.Count <= index) {
            Debug.Log("wrong index:" + index);
            return;
        }else{
            GameObject go = tInstantiatePrefab(
                "fx" + index, fxObjPrefab[index], Fx, pos
            );
            FxCtrl fx = go.GetComponent<FxCtrl>();
            fx.playFx(reverse, loop);
            fxObjList.Add(go);
        }
    }

    public Transform createDrgItem(int sprID, string itemName, Vector3 pos) {
        GameObject go = tInstantiatePrefab(
            "drgItem", drgItemPrefab, Fx, pos
        );
        DragImgCtrl dragItem = go.GetComponent<DragImgCtrl>();
        // The sprite is looked up by ID through DBMgr, and the item is tracked so moveDrgItem and
        // destroyDrgItem can reach it.
        dragItem.setDragImg(DBMgr.Instance.getAssetSpr(sprID), itemName);
        drgItemList.Add(go);
        return go.transform;
    }

    public void moveDrgItem(Vector3 pos) {
        if(drgItemList.Count == 0) return;
        // Only the first tracked item moves, and it is placed by world position, unlike the local
        // position used at creation.
        drgItemList[0].transform.position = pos;
    }

    public void destroyDrgItem() {
        tDestroyEntityList(drgItemList);
    }


    /// << private methods >> ///
    //=========

    private GameObject tInstantiatePrefab(
        string objName, GameObject prefab, Transform parent, Vector3 pos
    ) {
        GameObject go = Instantiate(prefab);
        go.name = objName;
        // Passing false keeps the prefab's local transform values, so the localPosition set next
        // is read in the parent's space.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        return go;
    }

    private GameObject tInstantiatePrefab(
        string objName, GameObject prefab, Transform parent
    ) {
        GameObject go = Instantiate(prefab);
        go.name = objName;
        go.transform.SetParent(parent, false);
        go.transform.localPosition = prefab.transform.localPosition;
        return go;
    }

    private void tDestroyEntityList(List<GameObject> objList) {
        if(objList.Count > 0){
            foreach(GameObject go in objList){
                Destroy(go);
            }
            // Clearing after destroying stops later calls from moving or destroying the same
            // objects again.
            objList.Clear();
        }
    }

    private void tDestroyObjFromList(List<GameObject> objList, GameObject delObj) {
        if(objList.Count > 0){
            foreach(GameObject go in objList){
                if(delObj == go){
                    Destroy(go);
                }
            }
            objList.Remove(delObj);
        }
    }

    public Vector3 getUguiPosOnTargetWhenOverlay(Vector3 targetPos, Vector3 offset) {
        return RectTransformUtility.WorldToScreenPoint(
            Camera.main , targetPos + offset
        );
    }

    public Vector3 getUguiPosOnTargetWhenCamera(Vector3 targetPos, Vector3 offset) {
        Vector2 localPos;
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(
            Camera.main , targetPos + offset
        );
        // The screen point from the main camera is mapped into canvas's local rectangle, and the
        // Vector2 result is widened to a Vector3 with z = 0.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas , screenPos 	, Camera.main, out localPos
        );
        return localPos;
    }


}
//=========
/// end of script
