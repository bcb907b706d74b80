/*
 * Parses one item record from thirteen strings into twelve typed fields and serves them back as
 * text by column index or column name. The constructor converts numeric columns with
 * invariant-culture parsing and splits list columns on '|' or ','. A failed conversion is logged
 * without throwing and leaves the field at its default. The indexer, GetStringDataByIndex,
 * GetStringData and ToString all read the same twelve fields in the same order, so Length and both
 * switches must change together.
 */
using Google2u;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class ItemDataRow : IGoogle2uRow
	{
		public int _index;
		public int _uidNum;
		public string _itemUID;
		public int _rank;
		public int _sprID;
		public List<string> _name;
		public List<string> _des;
		public string _itemType;
		public int _price;
		public List<string> _fxType;
		public List<int> _fxVal;
		public int _rAtk;

		/// <summary>
		/// Number of columns the indexer serves; valid indexes run from 0 to 11.
		/// </summary>
		public int Length
		{
			get
			{
				return 12;
			}
		}

		static Dictionary<string, int> ma;

		/// <summary>
		/// All arguments must be non-null, because Trim and Split are called on them directly. Each
		/// int column is parsed with NumberStyles.Any and the invariant culture, so "1,000" parses
		/// to 1000 and " 7 " to 7. A value that fails, such as "abc", is logged and the field keeps
		/// its default of 0.
		/// </summary>
		public ItemDataRow(string __ID, string __index, string __uidNum, string __itemUID, string __rank, string __sprID, string __name, string __des, string __itemType, string __price, string __fxType, string __fxVal, string __rAtk)
		{
			this._name = new List<string>();
			this._des = new List<string>();
			this._fxType = new List<string>();
			this._fxVal = new List<int>();
			int num;
			if (int.TryParse(__index, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
			{
				this._index = num;
			}
			else
			{
				Debug.LogError("Failed To Convert _index string: " + __index + " to int");
			}
			int num2;
			if (int.TryParse(__uidNum, NumberStyles.Any, CultureInfo.InvariantCulture, out num2))
			{
				this._uidNum = num2;
			}
			else
			{
				Debug.LogError("Failed To Convert _uidNum string: " + __uidNum + " to int");
			}
			this._itemUID = __itemUID.Trim();
			int num3;
			if (int.TryParse(__rank, NumberStyles.Any, CultureInfo.InvariantCulture, out num3))
			{
				this._rank = num3;
			}
			else
			{
				Debug.LogError("Failed To Convert _rank string: " + __rank + " to int");
			}
			int num4;
			if (int.TryParse(__sprID, NumberStyles.Any, CultureInfo.InvariantCulture, out num4))
			{
				this._sprID = num4;
			}
			else
			{
				Debug.LogError("Failed To Convert _sprID string: " + __sprID + " to int");
			}
			string[] array = __name.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array.Length; i++)
			{
				this._name.Add(array[i].Trim());
			}
			string[] array2 = __des.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int j = 0; j < array2.Length; j++)
			{
				this._des.Add(array2[j].Trim());
			}
			this._itemType = __itemType.Trim();
			int num5;
			if (int.TryParse(__price, NumberStyles.Any, CultureInfo.InvariantCulture, out num5))
			{
				this._price = num5;
			}
			else
			{
				Debug.LogError("Failed To Convert _price string: " + __price + " to int");
			}
			// Effect types are split on '|', but the effect values below are split on ',', so the
			// two lists use different separators in their input strings.
			string[] array3 = __fxType.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int k = 0; k < array3.Length; k++)
			{
				this._fxType.Add(array3[k].Trim());
			}
			int num6;
			// Each comma-separated value is parsed on its own. A piece that fails still adds 0, so
			// the list keeps one entry per piece: "5,x,7" becomes [5, 0, 7] with one logged error.
			// An empty string gives an empty list.
			string[] array4 = __fxVal.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int l = 0; l < array4.Length; l++)
			{
				if (int.TryParse(array4[l], NumberStyles.Any, CultureInfo.InvariantCulture, out num6))
				{
					this._fxVal.Add(num6);
				}
				else
				{
					this._fxVal.Add(0);
					Debug.LogError("Failed To Convert _fxVal string: " + array4[l] + " to int");
				}
			}
			int num7;
			if (int.TryParse(__rAtk, NumberStyles.Any, CultureInfo.InvariantCulture, out num7))
			{
				this._rAtk = num7;
			}
			else
			{
				Debug.LogError("Failed To Convert _rAtk string: " + __rAtk + " to int");
			}
		}
		public string this[int i]
		{
			get
			{
				return this.GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// The index order is index, uidNum, itemUID, rank, sprID, name, des, itemType, price,
		/// fxType, fxVal, rAtk: twelve columns, matching Length. Other indexes give an empty
		/// string. Each list column is rejoined with the separator it was split on, so fxVal comes
		/// back comma-separated.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string result = string.Empty;
			switch (index)
			{
			case 0:
				result = this._index.ToString();
				break;
			case 1:
				result = this._uidNum.ToString();
				break;
			case 2:
				result = this._itemUID.ToString();
				break;
			case 3:
				result = this._rank.ToString();
				break;
			case 4:
				result = this._sprID.ToString();
				break;
			case 5:
				result = string.Join("|", this._name);
				break;
			case 6:
				result = string.Join("|", this._des);
				break;
			case 7:
				result = this._itemType.ToString();
				break;
			case 8:
				result = this._price.ToString();
				break;
			case 9:
				result = string.Join("|", this._fxType);
				break;
			case 10:
				result = string.Join(",", this._fxVal);
				break;
			case 11:
				result = this._rAtk.ToString();
				break;
			}
			return result;
		}

		/// <summary>
		/// Keys are the field names without the leading underscore and are matched
		/// case-sensitively; an unknown key returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string result = string.Empty;
			switch (colID)
			{
			case "index":
				result = this._index.ToString();
				break;
			case "uidNum":
				result = this._uidNum.ToString();
				break;
			case "itemUID":
				result = this._itemUID.ToString();
				break;
			case "rank":
				result = this._rank.ToString();
				break;
			case "sprID":
				result = this._sprID.ToString();
				break;
			case "name":
				result = string.Join("|", this._name);
				break;
			case "des":
				result = string.Join("|", this._des);
				break;
			case "itemType":
				result = this._itemType.ToString();
				break;
			case "price":
				result = this._price.ToString();
				break;
			case "fxType":
				result = string.Join("|", this._fxType);
				break;
			case "fxVal":
				result = string.Join(",", this._fxVal);
				break;
			case "rAtk":
				result = this._rAtk.ToString();
				break;
			}
			return result;
		}

		/// <summary>
		/// Builds one line of "{column : value} " pairs in column order, using the same separators
		/// as the getters.
		/// </summary>
		public override string ToString()
		{
			string result = string.Empty;
			result = result + "{index : " + this._index.ToString() + "} ";
			result = result + "{uidNum : " + this._uidNum.ToString() + "} ";
			result = result + "{itemUID : " + this._itemUID.ToString() + "} ";
			result = result + "{rank : " + this._rank.ToString() + "} ";
			result = result + "{sprID : " + this._sprID.ToString() + "} ";
			result = result + "{name : " + string.Join("|", this._name) + "} ";
			result = result + "{des : " + string.Join("|", this._des) + "} ";
			result = result + "{itemType : " + this._itemType.ToString() + "} ";
			result = result + "{price : " + this._price.ToString() + "} ";
			result = result + "{fxType : " + string.Join("|", this._fxType) + "} ";
			result = result + "{fxVal : " + string.Join(",", this._fxVal) + "} ";
			result = result + "{rAtk : " + this._rAtk.ToString() + "} ";
			return result;
		}
	}
}
