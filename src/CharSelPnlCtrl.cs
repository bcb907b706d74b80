/*
 * Drives the character picker: the current-character button or the change button opens the
 * selection view, clicks on character buttons change the previewed character, and the OK button
 * commits it to PlayerMgr and closes the view. The working choice lives in crntCharID until OK, so
 * PlayerMgr is only updated from that button.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using TMPro;

public class CharSelPnlCtrl : MonoBehaviour {

    public CharBtnCtrl crntCharBtn;
    public GameObject bgImg;
    public ActorImgCtrl charImg;
    public TextMeshProUGUI charTMP;
    public Transform allCharBtnParent;
    public List<CharBtnCtrl> allCharBtns = new List<CharBtnCtrl> ();
    public Button okBtn;
    public Button charChangeBtn;

    /// <summary>
    /// Index shared by allCharBtns, CharData rows and PlayerMgr. It starts from PlayerMgr's hero
    /// when the picker opens and changes only on clicks on unlocked buttons.
    /// </summary>
    private int crntCharID;

    // Use this for initialization
    void Start () {

        crntCharBtn.OnClick.Subscribe (x => {
            showSelectPnl ();
        });

        charChangeBtn.OnClickAsObservable ().Subscribe (x => {
            showSelectPnl ();
        });

        for (int i = 0; i < allCharBtns.Count; i++) {
            // Copy of the loop index so each subscription captures its own button index rather
            // than the shared loop variable.
            int charID = i;
            allCharBtns [charID].OnClick.Subscribe (x => {
                // Clicking the character already selected does nothing; a locked one only shows an
                // alert and keeps the previous choice.
                if (crntCharID == charID) {
                    return;
                } else if (SingletonMonoBehaviour<PlayerMgr>.Instance.charIsUnlocked (charID)) {
                    crntCharID = charID;
                    charImg.setSpr (SingletonMonoBehaviour<DBMgr>.Instance.getCharSprArray (charID).ToList ());
                    // Name and description come from the CharData row at the same index, in the
                    // language chosen by GameMgr, one per line.
                    charTMP.SetText (string.Format ("{0}\n{1}", Google2u.CharData.Instance.Rows [charID]._name [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()], 
                        Google2u.CharData.Instance.Rows [charID]._des [SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex ()]));
                } else {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg ("无法使用。", 1.4f);
                }
            });
        }

        okBtn.OnClickAsObservable ().Subscribe (y => {
            SingletonMonoBehaviour<PlayerMgr>.Instance.setCrntCharID (crntCharID);
            hideSelectPnl ();
        });

    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void initPnl () {
        bgImg.SetActive (false);
        gameObject.SetActive (false);
    }

    /// <summary>
    /// Stockされた情報からPanelを更新する
    /// </summary>
    public void setPnl () {
        gameObject.SetActive (true);
    }

    /// <summary>
    /// 閉じるとき
    /// </summary>
    public void closePnl () {
        initPnl ();
    }

    /*
     * Select Char
     */

    public void showSelectPnl () {

        bgImg.SetActive (true);

        // Opening the picker hides the current-character button and the change button;
        // hideSelectPnl shows them again.
        crntCharBtn.initBtn ();
        charChangeBtn.gameObject.SetActive (false);

        // Resets the working choice to the stored character each time the picker opens, so an
        // earlier unconfirmed click does not carry over.
        crntCharID = SingletonMonoBehaviour<PlayerMgr>.Instance.getCrntCharID ();

        charImg.setSpr (SingletonMonoBehaviour<DBMgr>.Instance.getCharSprArray (SingletonMonoBehaviour<PlayerMgr>.Instance.getCrntCharID ()).ToList ());

        for (int i = 0; i < allCharBtns.Count; i++) {
            // Refreshes each button's tint so the unlock state is current every time the picker
            // opens.
            allCharBtns [i].updateBtn (SingletonMonoBehaviour<PlayerMgr>.Instance.charIsUnlocked (i));
        }
    }

    public void hideSelectPnl () {
        bgImg.SetActive (false);
        // Shows the chosen character's face_a_1_2 sprite on the current-character button.
        crntCharBtn.setBtn (SingletonMonoBehaviour<DBMgr>.Instance.getCharSprArray(crntCharID) [(int)ActorSprType.face_a_1_2]);
        charChangeBtn.gameObject.SetActive (true);
    }

    //for rebuilding the button list from the inspector
    [ContextMenu("ResetInspector")]
    public void resetInspector () {
        // Rebuilds allCharBtns through GameMgr.tSetAllChildToList on allCharBtnParent, then gives
        // each button the face sprite for its index.
        GameMgr.tSetAllChildToList (allCharBtnParent, allCharBtns);
        for (int i = 0; i < allCharBtns.Count; i++) {
            allCharBtns [i].setBtn (SingletonMonoBehaviour<DBMgr>.Instance.getCharSprArray (i) [(int)ActorSprType.face_a_1_2]);
        }
    }

}
