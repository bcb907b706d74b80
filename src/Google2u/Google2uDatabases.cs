/*
 * Holds three buff definitions as an in-memory table. A lazily created singleton BuffData builds
 * one BuffDataRow per entry, and each row parses its raw string cells into typed fields. Callers
 * reach rows through Instance, either by rowIds value or by its name, and can read a row's cells
 * back as strings by column position or column name. Row lookup turns the enum value straight into
 * a list index, so the order of Rows must match the order of rowIds.
 */
using System;
using System.Collections.Generic;
using Google2u;
#pragma warning disable 1591
namespace Google2u {
[System.Serializable]
public class BuffDataRow : IGoogle2uRow {
	public int _index;
	public string _buffTrigger;
	public List<string> _name;
	public List<string> _des;
	
	/// <summary>
	/// The ID argument is not stored. The index cell is parsed as hexadecimal, so "10" would give
	/// 16. If parsing fails, the error is logged and _index keeps its default of 0.
	/// </summary>
	public BuffDataRow(string __ID, string __index, string __buffTrigger, string __name, string __des) {
		this._name = new List<string>();
		this._des = new List<string>();
		int __conv__index;
		if (Int32.TryParse(__index,System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out __conv__index)) {
			this._index = __conv__index;
		} else {
			UnityEngine.Debug.LogError("Failed To Convert _index string: " + __index + " to int");
		}
		this._buffTrigger = __buffTrigger.Trim();
		// Splitting on '|' with empty entries removed turns "a||b " into the two trimmed items a
		// and b, and turns an empty cell into an empty list.
		string[] __splits__name = __name.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
		for(int i = 0; i < __splits__name.Length; i++) {
			this._name.Add(__splits__name[i].Trim());
		}
		string[] __splits__des = __des.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
		for(int i = 0; i < __splits__des.Length; i++) {
			this._des.Add(__splits__des[i].Trim());
		}
	}
	/// <summary>
	/// Four columns, matching cases 0 to 3 of GetStringDataByIndex; any other index yields an empty
	/// string.
	/// </summary>
	public int Length
	{
		get {
			return 4;
		}
	}
	public string this[int i]
	{
		get {
			return GetStringDataByIndex(i);
		}
	}
	public string GetStringDataByIndex(int index) {
		string value = string.Empty;
		switch (index) {
			case 0:
				value = this._index.ToString();
				break;
			case 1:
				value = this._buffTrigger.ToString();
				break;
			case 2:
				// Lists are joined back with '|', so a cell reads back as written except that
				// empty entries are dropped and spaces trimmed.
				value = string.Join("|", this._name);
				break;
			case 3:
				value = string.Join("|", this._des);
				break;
		}
		return value;
	}

	/// <summary>
	/// An unknown column name matches no case and returns an empty string.
	/// </summary>
	public string GetStringData(string colID) {
		string value = string.Empty;
		switch (colID) {
			case "index":
				value = this._index.ToString();
				break;
			case "buffTrigger":
				value = this._buffTrigger.ToString();
				break;
			case "name":
				value = string.Join("|", this._name);
				break;
			case "des":
				value = string.Join("|", this._des);
				break;
		}
		return value;
	}

	public override string ToString () {
		string value = string.Empty;
		value = value + "{index : " + this._index.ToString() + "} ";
		value = value + "{buffTrigger : " + this._buffTrigger.ToString() + "} ";
		value = value + "{name : " + string.Join("|", this._name) + "} ";
		value = value + "{des : " + string.Join("|", this._des) + "} ";
		return value;
	}

};
}

namespace Google2u {
public sealed class BuffData : IGoogle2uDB {
            public enum rowIds {
		buff0,
		buff1,
		buff2
	}public string[] rowNames = {"buff0","buff1","buff2"};
	public List<BuffDataRow> Rows = new List<BuffDataRow>();
	
	private class NestedBuffData {
		static NestedBuffData() {
		}
		
		/// <summary>
		/// The empty static constructor in the nested class keeps this field from being initialised
		/// before the first read of Instance, so the table is built on first use.
		/// </summary>
		internal static readonly BuffData instance = new BuffData();
	}
	
	private BuffData() {
		this.Rows.Add(new BuffDataRow("buff0", "0", "OnTurnEnd", "毒|Poison", "回合经过时造成伤害|des of Poison"));
		this.Rows.Add(new BuffDataRow("buff1", "1", "OnAttack", "麻痹|Paralyze", "数回合内停止倒数|des of Paralyze"));
		this.Rows.Add(new BuffDataRow("buff2", "2", "OnAttack", "黑暗|Blind", "50%的几率攻击失败|des of Blind"));
	}
	
	public static BuffData Instance {
		get {
			return NestedBuffData.instance;
		}
	}
	
	public IGoogle2uRow GetGenRow(string in_RowString)
	{
		Google2u.IGoogle2uRow row = null;
		try
		{
			// An undefined name makes Enum.Parse throw ArgumentException, which is logged, and
			// null is returned.
			row = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
		}
		catch (System.ArgumentException)
		{
			UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
		}
		return row;
	}
	
	public IGoogle2uRow GetGenRow(rowIds in_RowID)
	{
		Google2u.IGoogle2uRow row = null;
		try
		{
			row = Rows[(int)in_RowID];
		}
		catch(System.Collections.Generic.KeyNotFoundException e)
		{
			UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
		}
		return row;
	}
	
	public BuffDataRow GetRow(rowIds in_RowID)
	{
		Google2u.BuffDataRow row = null;
		try
		{
			row = Rows[(int)in_RowID];
		}
		catch(System.Collections.Generic.KeyNotFoundException e)
		{
			UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
		}
		return row;
	}
	
	public BuffDataRow GetRow(string in_RowString)
	{
		BuffDataRow row = null;
		try
		{
			row = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
		}
		catch (System.ArgumentException)
		{
			UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
		}
		return row;
	}
}
}
