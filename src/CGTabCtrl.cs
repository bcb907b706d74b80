/*
 * Pairs each toggle with the CanvasGroup at the same index, so only the groups whose toggle is on
 * are visible and clickable. Both hidden lists come from the children of TglParent and CGParent,
 * so the child order under each parent must match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class CGTabCtrl : MonoBehaviour {
	public Transform TglParent;
	public Transform CGParent;
	[HideInInspector]
	public List<Toggle> Tgls;
	[HideInInspector]
	public List<CanvasGroup> CGs;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < Tgls.Count; i++) {
            // Copies the loop variable so each closure captures its own index.
            int index = i;
            Tgls[index].OnValueChangedAsObservable().Subscribe(isOn => {
                CGs[index].alpha = isOn ? 1f : 0f;
                CGs[index].blocksRaycasts = isOn;
                CGs[index].gameObject.SetActive (isOn);
            });
        }
    }

    [ContextMenu("resetInspector")]
    public void resetInspector () {
        // Run from the editor context menu to fill the lists before play.
        GameMgr.tSetAllChildToList(TglParent, Tgls);
        GameMgr.tSetAllChildToList(CGParent, CGs);
    }
}
