/*
 * Builds one modifier row from raw strings and exposes its five columns by position, by column
 * name and as a single debug string.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Globalization;

namespace Google2u {
[Serializable]
public class ModDataRow : IGoogle2uRow
{
	public int _index;
	public string _modUID;
	public string _modType;
	public List<string> _name;
	public List<string> _des;
	public ModDataRow (string __ID, string __index, string __modUID, string __modType, string __name, string __des) {
		_name = new List<string>();
		_des = new List<string>();
		// Parses the index with the invariant culture and NumberStyles.Any, so surrounding spaces,
		// signs or group separators are accepted; a failed parse logs an error and leaves _index
		// at 0.
		NumberStyles style = NumberStyles.Any;
		IFormatProvider provider = CultureInfo.InvariantCulture;
		int i;
		if (int.TryParse(__index, style, provider, out i)) {
			_index = i;
		} else {
			Debug.LogError("Failed To Convert _index string: "+__index+" to int");
		}
		_modUID = __modUID.Trim();
		_modType = __modType.Trim();
		// Splits on '|' and drops empty pieces, so "水平攻击|Horizontal" gives two trimmed entries and
		// a stray "||" adds none.
		string[] names = __name.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		for(int x = 0; x < names.Length; x++) {
			_name.Add(names[x].Trim());
		}
		string[] dess = __des.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		for(int x = 0; x < dess.Length; x++) {
			_des.Add(dess[x].Trim());
		}
	}
	/// <summary>
	/// Matches the five cases handled in GetStringDataByIndex.
	/// </summary>
	public int Length {
		get { return 5; }
	}
	public string this[int i] {
		get { return GetStringDataByIndex(i); }
	}

	/// <summary>
	/// Returns columns 0 to 4 in the order index, modUID, modType, name, des, rejoining the name
	/// and description lists with '|'; any other index yields an empty string.
	/// </summary>
	public string GetStringDataByIndex (int index) {
		string ret = string.Empty;
		switch(index) {
		case 0: ret = _index.ToString(); break;
		case 1: ret = _modUID.ToString(); break;
		case 2: ret = _modType.ToString(); break;
		case 3: ret = string.Join("|", _name); break;
		case 4: ret = string.Join("|", _des); break;
		}
		return ret;
	}
	/// <summary>
	/// Looks up the same columns by name with exact, case-sensitive matching; an unrecognised name
	/// yields an empty string.
	/// </summary>
	public string GetStringData (string colID) {
		string ret = string.Empty;
		switch(colID) {
		case "index": ret = _index.ToString(); break;
		case "modUID": ret = _modUID.ToString(); break;
		case "modType": ret = _modType.ToString(); break;
		case "name": ret = string.Join("|", _name); break;
		case "des": ret = string.Join("|", _des); break;
		}
		return ret;
	}

	public override string ToString() {
		string ret = string.Empty;
		ret += "{index : "+_index.ToString()+"} ";
		ret += "{modUID : "+_modUID.ToString()+"} ";
		ret += "{modType : "+_modType.ToString()+"} ";
		ret += "{name : "+string.Join("|", _name)+"} ";
		ret += "{des : "+string.Join("|", _des)+"} ";
		return ret;
	}
}
}
