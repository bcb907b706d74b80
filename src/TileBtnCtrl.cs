/*
 * Renders one dungeon tile button and turns pointer clicks and drops on it into observable events.
 * setBtn stores the TileAttr and draws both the tile layers and the enemy sprites, while updateBtn
 * redraws only the layers from the stored tile. tSetTileImgs draws one of three states: a tile
 * without ground shows water and hides every overlay; grass covers the tile and hints at its
 * contents with letters in the corner text; open ground shows a living enemy, an object or
 * nothing, plus any exit marker. Whether each hint letter appears depends on visibility flags held
 * by DngnMgr.
 */
using System;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TileBtnCtrl : MonoBehaviour, IPointerClickHandler, IDropHandler
{
    public Image grassImg;
    public ActorImgCtrl enemyImg;
    public Image objImg;
    public Image exitImg;
    public Image groundImg;
    public _2dxFX_Liquid liquid;
    public TextMeshProUGUI URTMP;
    public TextMeshProUGUI LLTMP;
    public TileAttr thisTile;
    /// <summary>
    /// Stays -1 until resetInspector sets it to the sibling index; tSetTileImgs passes it to
    /// DngnMgr.upHasGround.
    /// </summary>
    public int tileID= -1;
    
    readonly Subject<Unit> onClickSbj = new Subject<Unit>();
    public IObservable<Unit> OnClick => onClickSbj;
    readonly Subject<Unit> onDropSbj = new Subject<Unit>();
    public IObservable<Unit> OnDropRx => onDropSbj;

    public void initBtn()
    {
        liquid.enabled = false;
        URTMP.SetText(string.Empty);
        LLTMP.SetText(string.Empty);
        grassImg.gameObject.SetActive(false);
        enemyImg.gameObject.SetActive(false);
        objImg.gameObject.SetActive(false);
        exitImg.gameObject.SetActive(false);
    }
    public void setBtn(TileAttr ta)
    {
        thisTile = ta;
        tSetTileImgs();
        tSetEnemyImgs();
    }
    
    public void updateBtn(TileAttr ta)
    {
        // Redraws from thisTile as stored by setBtn; enemy sprites are not reloaded here.
        tSetTileImgs(true);
    }

    public void tSetTileImgs(bool isUpdate = false)
    {
        var urTxt = string.Empty;
        var llTxt = string.Empty;
        #region Sprite
        if (thisTile.HasGround)
        {
            // The liquid effect is switched only while cutFx is off; with cutFx on it keeps its
            // current state.
            if (!SingletonMonoBehaviour<ViewMgr>.Instance.cutFx)
            {
                liquid.enabled = false;
            }
            groundImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getGroundSpr(0);
        }
        else
        {
            if (!SingletonMonoBehaviour<ViewMgr>.Instance.cutFx)
            {
                liquid.enabled = true;
            }

            
            
            // DngnMgr.upHasGround for this tileID chooses between ground sprites 4 and 8 for the
            // water.
            if (SingletonMonoBehaviour<DngnMgr>.Instance.upHasGround(tileID))
            {
                var water = SingletonMonoBehaviour<DBMgr>.Instance.getGroundSpr(4);
                groundImg.sprite = water;
            }
            else
            {
                var water = SingletonMonoBehaviour<DBMgr>.Instance.getGroundSpr(8);                
                groundImg.sprite = water;
            }
            
            
            grassImg.gameObject.SetActive(false);
            enemyImg.gameObject.SetActive(false);
            objImg.gameObject.SetActive(false);
            exitImg.gameObject.SetActive(false);
            // Returns before the corner texts are set, so a water tile keeps whatever text it
            // showed before.
            return;
        }

        if (thisTile.HasGrass)
        {
            // grs 0 makes the grass image fully transparent through its color, and 1 to 3 pick
            // grass sprites 0 to 2; other values leave the previous sprite.
            switch (thisTile.grs)
            {
                case 0:
                    grassImg.color = new Color32(0,0,0,0);
                    break;
                case 1:
                    grassImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getGrassSpr(0);
                    break;
                case 2:
                    grassImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getGrassSpr(1);
                    break;
                case 3:
                    grassImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getGrassSpr(2);
                    break; 
            }

            // Each visible hidden thing adds one letter, e.g. an object and a stair under grass
            // with both flags on give "IS".
            if (SingletonMonoBehaviour<DngnMgr>.Instance.ItemIsVisible && thisTile.HasObj)
            {
                urTxt +=  "I";
            }

            if (SingletonMonoBehaviour<DngnMgr>.Instance.EnemyIsVisible && thisTile.EnemyIsAlive)
            {
                urTxt += "E";
            }

            if (SingletonMonoBehaviour<DngnMgr>.Instance.StairIsVisible && thisTile.HasStair)
            {
                urTxt += "S";
            }

            if (SingletonMonoBehaviour<DngnMgr>.Instance.DoorIsVisible && thisTile.HasDoor)
            {
                urTxt += "D";
            }

            grassImg.gameObject.SetActive(true);
            enemyImg.gameObject.SetActive(false);
            objImg.gameObject.SetActive(false);
        }
        else
        {
            grassImg.gameObject.SetActive(false);
            // A living enemy takes priority over an object, and its wait-time text replaces the
            // corner text.
            if (thisTile.EnemyIsAlive)
            {
                EnemyAttr enm = thisTile.getEnemy();
                enemyImg.gameObject.SetActive(true);
                objImg.gameObject.SetActive(false);
                urTxt = enm.getWaitTimeStr();
            }
            else if (thisTile.HasObj)
            {
                enemyImg.gameObject.SetActive(false);
                objImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getAssetSpr(thisTile.getObj().SprID);
                objImg.gameObject.SetActive(true);
            }
            else
            {
                enemyImg.gameObject.SetActive(false);
                objImg.gameObject.SetActive(false);
            }

            // Exit markers are drawn only on tiles without grass.
            tSetExitImg();
        }

        URTMP.SetText(urTxt);
        LLTMP.SetText(llTxt);
        #endregion
    }

    public void tSetEnemyImgs()
    {
        // Only a living enemy loads sprites; otherwise enemyImg keeps what it had.
        if (thisTile.EnemyIsAlive)
        {
            enemyImg.setSpr(SingletonMonoBehaviour<DBMgr>.Instance.getEnemySprArray(thisTile.getEnemy().sprID).ToList());
        }
    }

    public void tSetExitImg()
    {
        var exitFlag = true;
        // Checks stair, then door, then portal, picking exit sprite 0, 1 or 2; with none of them
        // the marker is hidden.
        if (thisTile.HasStair)
        {
            exitImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getExitImg(0);
        }
        else if (thisTile.HasDoor)
        {
            exitImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getExitImg(1);
        }
        else if (thisTile.HasPortal)
        {
            exitImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getExitImg(2);
        }
        else
        {
            exitFlag       = false;
        }

        exitImg.gameObject.SetActive(exitFlag);
    }



    public void atkAnim()
    {
        enemyImg.atkAnim();
    }

    #region Event

    /// <summary>
    /// Both handlers only forward the event; TilePnlCtrl subscribes and supplies the tile index.
    /// </summary>
    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }
    
    public void OnDrop(PointerEventData ped)
    {
        onDropSbj.OnNext(Unit.Default);
    }

    #endregion

    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        // Uses the position among siblings as the tile ID.
        tileID = transform.GetSiblingIndex();
    }
}
