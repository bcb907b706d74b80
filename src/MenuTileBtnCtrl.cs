/*
 * One menu tile with grass, object and stair layers. setBtn chooses which layers show and which
 * MainMenu entry the tile stands for. Every click publishes that entry through OnClick, whether or
 * not grass still covers the tile.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
public class MenuTileBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    public Image grassImg;
    public Image objImg;
    public Image stairImg;
    public Image groundImg;
    private MainMenu mainMenu = MainMenu.None;
    private Subject<MainMenu> onClickSbj = new Subject<MainMenu>();

    public bool HasGrass => grassImg.gameObject.activeSelf;

    public void initBtn()
    {
        grassImg.gameObject.SetActive(true);
        objImg.gameObject.SetActive(false);
        stairImg.gameObject.SetActive(false);
        // Resets the tile to grass only with no menu entry; groundImg is left unchanged.
        mainMenu = MainMenu.None;
    }
    public void setBtn(bool grs, bool obj, bool stair, MainMenu menu = MainMenu.None)
    {
        grassImg.gameObject.SetActive(grs);
        objImg.gameObject.SetActive(obj);
        stairImg.gameObject.SetActive(stair);
        mainMenu = menu;
    }
    /// <summary>
    /// Returns true only when grass was showing and has just been hidden, so a second call returns
    /// false.
    /// </summary>
    public bool cutGrass()
    {
        bool result = false;
        if (grassImg.gameObject.activeSelf)
        {
            grassImg.gameObject.SetActive(false);
            result = true;
        }
        return result;
    }
    public System.IObservable<MainMenu> OnClick => onClickSbj;
    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(mainMenu);
    }
}
