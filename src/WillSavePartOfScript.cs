/*
 * Holds independent helpers that do not call one another. They cover deep list cloning, random
 * maze carving, pointer events republished as UniRx streams, iap-first stone spending, a five-line
 * log display, long-press and repeat-press detection, level-up from experience, world-to-canvas
 * positioning, bounded sub-list reads and capped upgrade levels. The MonoBehaviours depend on the
 * EventSystem calling their pointer handlers.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UniRx;
using DG.Tweening;
 
public class CloneAttrImpl {
    public int testID;
    public List<TestAttr> xxxList;

	/// <summary>
	/// The copy gets its own list of cloned items, so changing either list leaves the other alone;
	/// xxxList must not be null.
	/// </summary>
	public CloneAttrImpl Clone()
	{
		var newInstance = (CloneAttrImpl)this.MemberwiseClone();
		newInstance.xxxList = new List<TestAttr>();
		for(var i=0; i<xxxList.Count; i++)
		{
			newInstance.xxxList.Add(xxxList[i].Clone());
		}
		return newInstance;
	}

	public class TestAttr
	{
		public TestAttr Clone()
		{
			return new TestAttr();
		}
	}
}

public class DigMazeImpl : MonoBehaviour {
	private int[,] fieldID;

	private int fieldX = 5;
	private int fieldY = 5;

	/// <summary>
	/// Returns a grid where 1 is wall and 0 is passage. Random.Range(0, n) excludes n, so a size of
	/// 5 gives a start of 1 or 3, which keeps passages on odd cells.
	/// </summary>
	public int[,] createMaze(int sizeX, int sizeY)
	{
		fieldX = sizeX;fieldY = sizeY;
		fieldID = new int[fieldX, fieldY];
		
		for(int y=0; y<fieldY; y++)
		{
			for(int x=0; x<fieldX; x++)
			{
				fieldID[x,y] = 1;
			}
		}

		int startX =2*UnityEngine.Random.Range(0,fieldX/2)+1;
		int startY =2*UnityEngine.Random.Range(0,fieldY/2)+1;
		digMaze(startX,startY);
		return fieldID;
	}
	/// <summary>
	/// Recursive backtracking carves this cell and shuffles the four directions. For each direction
	/// whose cell two steps away is in the grid and still wall, it opens the cell between and
	/// recurses there. Recursion depth grows with the maze size.
	/// </summary>
	public void digMaze(int x, int y)
	{
		fieldID[x, y] = 0;

		Vector2[] dirs = {   new Vector2(-1, 0),    new Vector2(0, -1),    new Vector2(1, 0),    new Vector2(0, 1)    };
		
		for (int i = 0; i < dirs.Length; i++)
		{
			Vector2 target = dirs[i];
			int r = UnityEngine.Random.Range(0, dirs.Length);
			dirs[i] = dirs[r];
			dirs[r] = target;
		}

		foreach (Vector2 dir in dirs)
		{
			var nX = (int)dir.x;var nY = (int)dir.y;
			var tX = x+nX*2;var tY = y+nY*2;
			if ( tX < 0 || fieldX <= tX ){continue;}
			if ( tY < 0 || fieldY <= tY ){continue;}
			if (fieldID[x + nX * 2, y + nY * 2] == 1) 
			{
				fieldID[x + nX, y + nY] = 0;
				digMaze( x + nX*2, y + nY*2);
			}
		}
	}
}
/// <summary>
/// Republishes pointer enter and click as Unit events; switchTglFlag needs a Toggle on the same
/// object, fetched in Awake.
/// </summary>
public class EnterClickImpl: MonoBehaviour, IPointerEnterHandler, IPointerClickHandler{
    Toggle thisTgl;
    void Awake(){
        thisTgl=gameObject.GetComponent<Toggle>();
    }
    
    private Subject<Unit> clickTglSbj=new Subject<Unit>();
    public IObservable<Unit> OnClick {
        get{return clickTglSbj;}
    }
    private Subject<Unit> enterTglSbj=new Subject<Unit>();
    public IObservable<Unit> OnEnter {
        get{return enterTglSbj;}
    }

    public void switchTglFlag(bool isOn)
    {
        thisTgl.isOn=isOn;
    }

    public void OnPointerEnter(PointerEventData ped)
    {
        enterTglSbj.OnNext(Unit.Default);
    }

    public void OnPointerClick(PointerEventData ped)
    {
        clickTglSbj.OnNext(Unit.Default);
    }
}
public class IapStoneImpl:MonoBehaviour
{
    public  enum StoneType
    {
        free,  //무료 광고
        iap,   //iap
    }
    /// <summary>
    /// One counter per StoneType member, indexed by its enum value.
    /// </summary>
    public int[] stoneNum=new int[System.Enum.GetNames(typeof(StoneType)).Length];

    public void addFreeStone(int num)
    {
        stoneNum[(int)StoneType.free]+=num;
    }
    public void addIAPStone(int num)
    {
        stoneNum[(int)StoneType.iap]+=num;
    }
    /// <summary>
    /// Spends iap stones first and the rest from free stones, or changes nothing and returns false
    /// if the total is short. For example, free 5, iap 3 and cost 6 leave iap 0 and free 2.
    /// </summary>
    public bool cnsmStone(int num)
    {
        if(stoneNum.Sum()<num){return false;}
        int intFree=(int)StoneType.free;
        int intIap=(int)StoneType.iap;
        if(0<stoneNum[intIap])
        {
            if(num<=stoneNum[intIap])
            {
                stoneNum[intIap]-=num;num=0;
            }
            else
            {
                num-=stoneNum[intIap];stoneNum[intIap]=0;
            }
        }
        if(0<num)
        {
            stoneNum[intFree]-=num;
        }
        return true;
    }
}
public class LogTextImpl: MonoBehaviour
{
    private string[] logStrs=new string[5];
    public TextMeshProUGUI logTMP;

    /// <summary>
    /// Drops the oldest entry at index 0 and appends the new one last, so the newest line shows at
    /// the bottom; unset entries print as empty lines.
    /// </summary>
    public void Log(string str)
    {
        string st=string.Empty;
        for(int i=0;i<logStrs.Length-1;i++)
        {
            logStrs[i]=logStrs[i+1];st=st+logStrs[i]+"\n";
        }
        logStrs[logStrs.Length-1]=str;st=st+logStrs[logStrs.Length-1]+"\n";
        logTMP.SetText(st);
    }
    /// <summary>
    /// Opposite order to Log: entries shift toward the end and the newest goes to index 0, so it
    /// shows first. Both methods share logStrs.
    /// </summary>
    public void Log2(string str)
    {
        int len=logStrs.Length;
        for(int i=len-1;0<i;i--)
        {
            logStrs[i]=logStrs[i-1];
        }
        logStrs[0]=str;
        logTMP.SetText(String.Join("\n",logStrs));
    }
    public void clearLog()
    {
        for(int i=0;i<logStrs.Length;i++)
        {
            logStrs[i]=string.Empty;
        }
        logTMP.SetText(string.Empty);
    }
}
public class LongPressImpl: MonoBehaviour, IPointerDownHandler, IPointerUpHandler{
    private bool isLongPressed;
    private IDisposable btnTimer;

    private Subject<bool> longPressSbj=new Subject<bool>();
    public IObservable<bool> OnLongPress {
        get{return longPressSbj;}
    }

    /// <summary>
    /// If the pointer is still down after 0.6 seconds, true is sent at that moment.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        isLongPressed = false;		
        btnTimer=Observable.Timer(TimeSpan.FromSeconds(0.6f)).Subscribe(_=>{
            isLongPressed = true;
            longPressSbj.OnNext(true);
        });
    }

    /// <summary>
    /// A release before the timer fires cancels it and sends false for a short press; after a long
    /// press, nothing more is sent.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (btnTimer != null ) { btnTimer.Dispose(); }
        if ( !isLongPressed ) { longPressSbj.OnNext(false); }
    }
}
public class LvUpImpl{
    public int crntLv;
    public int crntExp;
    public int nextExp;

    public void addExp(int num){
        crntExp+=num;
        checkLvUp();
    }

    /// <summary>
    /// Recursion lets one large gain raise several levels. At level 1 with 0 of 100, adding 250
    /// gives level 2 with 150 of 200.
    /// </summary>
    private void checkLvUp(){
        if(crntExp>=nextExp){
            crntLv++;
            crntExp-=nextExp;
            nextExp=calcNextExp(crntLv);
            checkLvUp();
        }
    }

    private int calcNextExp(int lv){
        return lv*100;
    }
}
public class PositionConversionImpl : MonoBehaviour
{
    public Transform target;
    public Vector3 offset=new Vector3(0,1.5f,0);
    public RectTransform canvas;
    public RectTransform ugui;
    public void setUguiOnTargetWhenOverlay()
	{
		// On an overlay canvas, UI world positions are screen pixels, so the screen point is used
		// directly.
		ugui.position=RectTransformUtility.WorldToScreenPoint(Camera.main, target.position+offset);
	}
    public void setUguiOnTargetWhenCamera()
	{
		Vector2 localPos;
		Vector2 screenPos=RectTransformUtility.WorldToScreenPoint(Camera.main, target.position+offset);
		// On a camera canvas, the screen point is converted to canvas-local coordinates, with
		// Camera.main also serving as the canvas camera.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, screenPos, Camera.main, out localPos);
		ugui.localPosition=localPos;
	}
}
public class ReferAttrListImpl{
    public List<string> strList=new List<string>();
    /// <summary>
    /// Always returns a new list with up to count items from index. With 5 items, index 3 and count
    /// 10, count clamps to 2 and items 3 and 4 are returned.
    /// </summary>
    public List<string> referAttrList(int index, int count)
	{
		List<string> retList=new List<string>();
		if(index<0 || strList.Count<=index)
		{
			Debug.Log("wrong index:"+index);
			return retList;
		}
		count=Mathf.Clamp(count, 0,strList.Count-index);
		if(count==0)
		{
			return retList;
		}
		retList.AddRange(strList.GetRange(index, count));
		return retList;
	}
}
public class SetDirtyImpl : MonoBehaviour
{
    [ContextMenu("reset inspector")]
	public void resetInspector()
    {
    }
}
public class TglSecondClickImpl: MonoBehaviour, IPointerDownHandler, IPointerUpHandler{
    Toggle thisTgl;
    bool isSecondClick=false;
    void Awake(){
        thisTgl=gameObject.GetComponent<Toggle>();
    }
    private Subject<bool> secondClickSbj=new Subject<bool>();
    public IObservable<bool> OnSecondClick {
        get{return secondClickSbj;}
    }

    public void switchTglFlag(bool isOn){
        thisTgl.isOn=isOn;
    }

    public void OnPointerDown(PointerEventData ped)
    {
        // Read on press, before the click flips the toggle, so true means the toggle was already
        // on when pressed.
        isSecondClick=thisTgl.isOn;
    }

    public void OnPointerUp(PointerEventData ped)
    {
        if(thisTgl.interactable==false){return;}
        secondClickSbj.OnNext(isSecondClick);
    }
}
public class UpgradeImpl{
    int maxUgType;
    public int[] crntUgLv;
    public int[] maxUgLv;

    /// <summary>
    /// Keeps the caller's arrays, so upgrades change them in place; IDs are checked against ugNum,
    /// not the array lengths.
    /// </summary>
    public void setImpl(int ugNum, int[] crnt, int[] max)
    {
        maxUgType=ugNum;
        crntUgLv=crnt;
        maxUgLv=max;
    }

    /// <summary>
    /// A level rises only when it is below its max and checkCost passes, which here it always does.
    /// </summary>
    public bool doUpgrade(int ugID){
        if(canUpgrade(ugID)==false){return false;}
        if(checkCost(ugID)==false){return false;}
        crntUgLv[ugID]++;
        return true;
    }

    public bool canUpgrade(int ugID){
        if(ugID<0 || maxUgType<=ugID){
			Debug.Log("wrong index:"+ugID);
			return false;
		}
        if(crntUgLv[ugID]>=maxUgLv[ugID]){return false;}
        return true;
    }
    
    public bool checkCost(int ugID){
        return true;
    }

}
