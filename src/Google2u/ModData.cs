/*
 * Holds a fixed table of 20 modifier rows, built once by a private constructor when the singleton
 * is first read, and looked up by name or by enum value. Lookups use the rowIds value as the list
 * position, which works because rows are added in enum order. The numeric index stored inside each
 * row is a separate value and does not follow that position. Failed lookups log through Unity and
 * return null.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Google2u {
public sealed class ModData : IGoogle2uDB
{
/// <summary>
/// Same order as rowIds and the constructor's Add calls; the three must change together.
/// </summary>
public string[] rowNames = new string[20]{"Horizontal","Virtical","Cross","Xmark","Hit","Critical","xPlant","xAnimal","xInsect","xReptile","xFloating","xAquatic","xElement","xUndead","xEvil","AntiRustW","Counter","Evade","FistMaster","AntiRustS"};

	public enum rowIds {
	Horizontal,
	Virtical,
	Cross,
	Xmark,
	Hit,
	Critical,
	xPlant,
	xAnimal,
	xInsect,
	xReptile,
	xFloating,
	xAquatic,
	xElement,
	xUndead,
	xEvil,
	AntiRustW,
	Counter,
	Evade,
	FistMaster,
	AntiRustS	};


	/// <summary>
	/// A row's list position equals its rowIds value, and the lookups index by that position, not
	/// by the row's own _index.
	/// </summary>
	public List<ModDataRow> Rows = new List<ModDataRow>();

	/// <summary>
	/// Holder whose empty static constructor delays creating instance until Instance is first read.
	/// </summary>
	private class NestedModData
	{
		static NestedModData()
		{
		}
        internal static readonly ModData instance = new ModData();
	}

    public static ModData Instance
    {
        get
        {
            return NestedModData.instance;
        }

    }

	/// <summary>
	/// Each row's second argument becomes ModDataRow._index, and the fourth argument is either
	/// "Active" or "Passive".
	/// </summary>
	private ModData()
	{
		Rows.Add (new ModDataRow ("Horizontal","0","Horizontal","Active","水平攻击|Horizontal","des of 水平攻击|des of Horizontal"));
		Rows.Add (new ModDataRow ("Virtical","1","Virtical","Active","垂直攻击|Virtical","des of 垂直攻击|des of Virtical"));
		Rows.Add (new ModDataRow ("Cross","2","Cross","Active","十字攻击|Cross","des of 十字攻击|des of Cross"));
		Rows.Add (new ModDataRow ("Xmark","3","Xmark","Active","X攻击|Xmark","des of X攻击|des of Xmark"));
		// The stored index skips here: Hit sits at list position 4 but carries index 5, so from
		// this row on the two numberings differ.
		Rows.Add (new ModDataRow ("Hit","5","Hit","Active","必中|Hit","des of 必中|des of Hit"));
		Rows.Add (new ModDataRow ("Critical","6","Critical","Active","会心|Critical","des of 会心|des of Critical"));
		Rows.Add (new ModDataRow ("xPlant","7","xPlant","Active","植物特效|xPlant","des of 植物特效|des of xPlant"));
		Rows.Add (new ModDataRow ("xAnimal","8","xAnimal","Active","动物特效|xAnimal","des of 动物特效|des of xAnimal"));
		Rows.Add (new ModDataRow ("xInsect","9","xInsect","Active","虫特效|xInsect","des of 虫特效|des of xInsect"));
		Rows.Add (new ModDataRow ("xReptile","10","xReptile","Active","爬虫类特效|xReptile","des of 爬虫类特效|des of xReptile"));
		Rows.Add (new ModDataRow ("xFloating","11","xFloating","Active","浮空特效|xFloating","des of 浮空特效|des of xFloating"));
		Rows.Add (new ModDataRow ("xAquatic","12","xAquatic","Active","水栖特效|xAquatic","des of 水栖特效|des of xAquatic"));
		Rows.Add (new ModDataRow ("xElement","13","xElement","Active","自然特效|xElement","des of 自然特效|des of xElement"));
		Rows.Add (new ModDataRow ("xUndead","14","xUndead","Active","不死特效|xUndead","des of 不死特效|des of xUndead"));
		Rows.Add (new ModDataRow ("xEvil","15","xEvil","Active","恶魔特效|xEvil","des of 恶魔特效|des of xEvil"));
		Rows.Add (new ModDataRow ("AntiRustW","16","AntiRustW","Active","防锈|AntiRustW","des of 防锈|des of AntiRustW"));
		// Counter sits at position 16 with stored index 21; GetRow(rowIds.Counter) returns
		// Rows[16], whose _index is 21.
		Rows.Add (new ModDataRow ("Counter","21","Counter","Passive","反击|Counter","des of 反击|des of Counter"));
		Rows.Add (new ModDataRow ("Evade","22","Evade","Passive","回避|Evade","des of 回避|des of Evade"));
		Rows.Add (new ModDataRow ("FistMaster","23","FistMaster","Passive","拳师|FistMaster","des of 拳师|des of FistMaster"));
		// Shares stored index 16 with AntiRustW, so _index does not identify a row uniquely; the
		// enum and rowNames do.
		Rows.Add (new ModDataRow ("AntiRustS","16","AntiRustS","Passive","防锈|AntiRustS","des of 防锈|des of AntiRustS"));
	}

/// <summary>
/// Parses the name and indexes Rows by the result; an unknown or null name raises an
/// ArgumentException subclass, which is logged and turned into a null return.
/// </summary>
public IGoogle2uRow GetGenRow(string in_RowString)
{
    IGoogle2uRow ret = null;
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


public ModDataRow GetRow(rowIds in_RowID)
{
    ModDataRow ret = null;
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

public ModDataRow GetRow(string in_RowString)
{
    ModDataRow ret = null;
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
