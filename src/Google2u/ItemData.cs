/*
 * Holds a fixed table of 33 item rows, built once when the singleton is first read and then looked
 * up by name or by enum value. The constructor adds rows in exactly the order of rowIds, so an
 * enum value cast to int is that row's list position. The string lookups parse the name into
 * rowIds and reuse that position. A failed lookup logs an error through Unity and returns null
 * instead of throwing.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Google2u {
public sealed class ItemData : IGoogle2uDB
{
/// <summary>
/// Row names in the same order as rowIds and as the constructor's Add calls; adding, removing or
/// reordering a row means editing all three together.
/// </summary>
public string[] rowNames = new string[33]{"weed0","weed1","herb0","herb1","drink0","drink1","drink2","drink3","food0","food1","food2","food3","food4","lens0","lens1","lens2","book0","book1","book2","book3","seed0","seed1","seed2","bomb0","bomb1","bomb2","bomb3","pot0","pot1","pot2","meld0","dispel0","identify0"};

	/// <summary>
	/// Each member's implicit value (weed0 = 0 up to identify0 = 32) is used directly as an index
	/// into Rows.
	/// </summary>
	public enum rowIds {
	weed0,
	weed1,
	herb0,
	herb1,
	drink0,
	drink1,
	drink2,
	drink3,
	food0,
	food1,
	food2,
	food3,
	food4,
	lens0,
	lens1,
	lens2,
	book0,
	book1,
	book2,
	book3,
	seed0,
	seed1,
	seed2,
	bomb0,
	bomb1,
	bomb2,
	bomb3,
	pot0,
	pot1,
	pot2,
	meld0,
	dispel0,
	identify0	};


	/// <summary>
	/// Filled by the private constructor; a row's position here must equal its rowIds value, so any
	/// outside change to the list shifts every later lookup.
	/// </summary>
	public List<ItemDataRow> Rows = new List<ItemDataRow>();

	/// <summary>
	/// Holder for the lazily created singleton: the empty static constructor keeps the type from
	/// being marked beforefieldinit, so instance is created on the first read of Instance.
	/// </summary>
	private class NestedItemData
	{
		static NestedItemData()
		{
		}
        internal static readonly ItemData instance = new ItemData();
	}

    public static ItemData Instance
    {
        get
        {
            return NestedItemData.instance;
        }

    }

	/// <summary>
	/// Private, so Instance is the only way to reach the table; each Add keeps the row's position
	/// equal to its rowIds value.
	/// </summary>
	private ItemData()
	{
		// Text arguments pack a Chinese and an English value separated by '|', and in every row
		// the third argument equals the row's position here (0 to 32).
		Rows.Add (new ItemDataRow ("weed0","0","0","weed0","1","73","杂草|Weed","一般的杂草。|des of Weed","csm","40","Food","1","10"));
		Rows.Add (new ItemDataRow ("weed1","1","1","weed1","2","74","火炎草|Fire weed","吃下会受到伤害。可向敌人投掷。|des of Fire weed","csm","200","Dmg","10","40"));
		Rows.Add (new ItemDataRow ("herb0","0","2","herb0","2","48","药草|Herb","HP回复8。|des of Herb","csm","24","Heal|Food","8,2","10"));
		Rows.Add (new ItemDataRow ("herb1","1","3","herb1","2","50","黄金草|Golden Herb","HP回复16。|des of Golden Herb","csm","48","Heal|Food","16,3","10"));
		Rows.Add (new ItemDataRow ("drink0","0","4","drink0","1","53","伤药|Potion","HP回复25。|des of Potion","csm","80","Heal|Food","25,6","10"));
		Rows.Add (new ItemDataRow ("drink1","1","5","drink1","2","55","营养剂|Energy Drink","HP回复40、增加少许饱腹度。|des of Energy Drink","csm","140","Heal|Food","40,20","10"));
		Rows.Add (new ItemDataRow ("drink2","2","6","drink2","2","52","苦味饮料|Bitter Drink","受到5点伤害、但可大幅增加饱腹度。|des of Bitter Drink","csm","60","Dmg|Food","5,40","10"));
		Rows.Add (new ItemDataRow ("drink3","3","7","drink3","1","56","毒药|Poison Drink","吃下会受到伤害。可向敌人投掷。|des of Poison Drink","csm","50","Dmg","10","30"));
		Rows.Add (new ItemDataRow ("food0","0","8","food0","2","64","苹果|Apple","饱腹度回复15。|des of Apple","csm","30","Food","15","10"));
		Rows.Add (new ItemDataRow ("food1","1","9","food1","2","67","奶酪|Cheese","饱腹度回复30。|des of Cheese","csm","60","Food","30","10"));
		Rows.Add (new ItemDataRow ("food2","2","10","food2","2","71","面包|Bread","饱腹度回复45。|des of Bread","csm","90","Food","45","10"));
		Rows.Add (new ItemDataRow ("food3","3","11","food3","2","68","大面包|Big Bread","饱腹度回复60。|des of Big Bread","csm","120","Food","60","10"));
		Rows.Add (new ItemDataRow ("food4","4","12","food4","1","69","肉|Meat","饱腹度回复90。|des of Meat","csm","180","Food","90","10"));
		Rows.Add (new ItemDataRow ("lens0","0","13","lens0","2","330","道具透镜|Item lens","可看见道具的所在之处。|des of Item lens","csm","25","Scan","1","10"));
		Rows.Add (new ItemDataRow ("lens1","1","14","lens1","2","331","魔物透镜|Monster lens","可看见道具和敌人的所在之处。|des of Monster lens","csm","40","Scan","2","10"));
		Rows.Add (new ItemDataRow ("lens2","2","15","lens2","1","217","透视镜|Scan lens","可看见各种东西的所在之处。|des of Scan lens","csm","60","Scan","3","10"));
		Rows.Add (new ItemDataRow ("book0","0","16","book0","1","181","进攻之书|Book of Attack","装备中的武器获得+1。|des of Book of Attack","csm","90","ForgeWeapon","1","10"));
		Rows.Add (new ItemDataRow ("book1","1","17","book1","2","181","进攻之书+|Book of Attack+","装备中的武器获得+2。|des of Book of Attack+","csm","200","ForgeWeapon","2","10"));
		Rows.Add (new ItemDataRow ("book2","2","18","book2","1","182","守备之书|Book of Defence","装备中的防具获得+1。|des of Book of Defence","csm","90","ForgeShield","1","10"));
		Rows.Add (new ItemDataRow ("book3","3","19","book3","2","182","守备之书+|Book of Defence+","装备中的防具获得+2。|des of Book of Defence+","csm","200","ForgeShield","2","10"));
		Rows.Add (new ItemDataRow ("seed0","0","20","seed0","1","79","草的种子|Seed","投掷后可长出草来。|des of Seed","cast","5","Weed","1","10"));
		Rows.Add (new ItemDataRow ("seed1","1","21","seed1","2","332","青草的种子|Blue seed","投掷后可长出青草来。|des of Blue seed","cast","5","Weed","2","10"));
		Rows.Add (new ItemDataRow ("seed2","2","22","seed2","2","333","赤草的种子|Red seed","投掷后可长出赤草来。|des of Red seed","cast","5","Weed","3","10"));
		Rows.Add (new ItemDataRow ("bomb0","0","23","bomb0","2","138","炸弹|Bomb","投掷后可在一定范围内造成伤害(小)|des of Bomb","cast","60","Bomb","20","20"));
		Rows.Add (new ItemDataRow ("bomb1","1","24","bomb1","2","140","雷管|Dynamite","投掷后可在一定范围内造成伤害(中)|des of Dynamite","cast","90","Bomb","30","30"));
		Rows.Add (new ItemDataRow ("bomb2","2","25","bomb2","1","142","D3|D3","投掷后可在一定范围内造成伤害(大)|des of D3","cast","120","Bomb","40","40"));
		Rows.Add (new ItemDataRow ("bomb3","3","26","bomb3","2","143","D4|D4","投掷后可在一定范围内造成伤害(特大)|des of D4","cast","150","Bomb","50","50"));
		Rows.Add (new ItemDataRow ("pot0","0","27","pot0","2","61","土器|Clay pot","可将道具装入其中。|des of Clay pot","cntn","50","Cntn","3,5","10"));
		Rows.Add (new ItemDataRow ("pot1","1","28","pot1","1","60","石器|Stone pot","可将道具装入其中。|des of Stone pot","cntn","150","Cntn","4,7","10"));
		Rows.Add (new ItemDataRow ("pot2","2","29","pot2","2","62","金器|Golden pot","可将道具装入其中。|des of Golden pot","cntn","250","Cntn","5,9","10"));
		Rows.Add (new ItemDataRow ("meld0","0","30","meld0","1","186","合成之书|Book of Melding","可对装备进行合成。|des of Book of Melding","meld","200","Meld","0","10"));
		Rows.Add (new ItemDataRow ("dispel0","0","31","dispel0","2","187","解咒之书|Book of Dispel","可以解除道具的诅咒。|des of Book of Dispel","dispel","200","Dispel","0","10"));
		Rows.Add (new ItemDataRow ("identify0","0","32","identify0","2","185","鉴定之书|Book of Identity","可以对道具进行鉴定。|des of Book of Identity","identify","200","Identify","0","10"));
	}

/// <summary>
/// Resolves a row name with case-sensitive Enum.Parse and returns the row at that enum value's
/// position, typed as the shared row interface.
/// </summary>
public IGoogle2uRow GetGenRow(string in_RowString)
{
    IGoogle2uRow ret = null;
	try
	{
        // Enum.Parse also accepts numeric strings, so "40" parses but indexes past the 33 rows;
        // that ArgumentOutOfRangeException, like the ArgumentNullException for a null name,
        // derives from ArgumentException and reaches the handler below.
        ret = Rows[(int)Enum.Parse(typeof(rowIds), (in_RowString))];
	}
    catch (ArgumentException)
    {
        // Logs the name and falls through to return null, so callers must check the result.
        Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
    }
	return ret;
}

/// <summary>
/// Direct lookup by enum value with no parsing; for every declared rowIds member the cast is a
/// valid index into Rows.
/// </summary>
public IGoogle2uRow GetGenRow(rowIds in_RowID)
{
    IGoogle2uRow ret = null;
    try
    {
        ret = Rows[(int)in_RowID];
    }
    catch (KeyNotFoundException e)
    {
        Debug.LogError(in_RowID + " not found: " + e.Message);
    }
    return ret;
}


/// <summary>
/// Same position lookup as the enum overload of GetGenRow, but returns the concrete ItemDataRow
/// type.
/// </summary>
public ItemDataRow GetRow(rowIds in_RowID)
{
    ItemDataRow ret = null;
	try
	{
        ret = Rows[(int)in_RowID];
	}
    catch (KeyNotFoundException e)
    {
		Debug.LogError(in_RowID+" not found: "+e.Message);

    }
    return ret;
}

/// <summary>
/// For example, "food2" parses to rowIds.food2 = 10 and returns Rows[10], the Bread row; an unknown
/// name logs an error and returns null.
/// </summary>
public ItemDataRow GetRow(string in_RowString)
{
    ItemDataRow ret = null;
    try
    {
        ret = Rows[(int)Enum.Parse(typeof(rowIds), (in_RowString))];
    }
    catch (ArgumentException)
    {
        Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
    }
    return ret;
}

}
}
