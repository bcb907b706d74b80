/*
 * Defines a two-column row of pipe-separated text lists and a singleton table of five tiers built
 * from such rows. On the first read of Instance, a nested holder creates the single instance. The
 * private constructor adds the rows in rowIds order. Lookups use the enum's number as a position
 * in Rows, and a failed lookup logs an error and returns null.
 */
using Google2u;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class IAPDataRow : IGoogle2uRow
	{
		public List<string> _name;
		public List<string> _des;

		public int Length
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// Splits the name and description on '|' and trims each piece. RemoveEmptyEntries drops
		/// only zero-length pieces, so " | " splits into two single spaces that trim to two empty
		/// strings, and reading that column back gives "|". Both inputs must be non-null, because
		/// Split is called on them directly.
		/// </summary>
		public IAPDataRow(string __ID, string __name, string __des)
		{
			this._name = new List<string>();
			this._des = new List<string>();
			string[] array;
			int i;
			array = __name.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
			for(i=0;i<array.Length;i++)
			{
				_name.Add(array[i].Trim());
			}
			string[] array2;
			int j;
			array2 = __des.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
			for(j=0;j<array2.Length;j++)
			{
				_des.Add(array2[j].Trim());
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
		/// Column 0 is the name and column 1 is the description, matching Length; any other index
		/// gives an empty string. Rejoining with '|' does not always reproduce the input: "a || b"
		/// is stored as two pieces and comes back as "a|b".
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string result = string.Empty;
			switch (index)
			{
			case 0:
				result = string.Join("|", this._name);
				break;
			case 1:
				result = string.Join("|", this._des);
				break;
			}
			return result;
		}

		/// <summary>
		/// Matches the column names "name" and "des" case-sensitively. An unknown name gives an
		/// empty string rather than an error.
		/// </summary>
		public string GetStringData(string colID)
		{
			string result = string.Empty;
			switch (colID)
			{
			case "name":
				result = string.Join("|", this._name);
				break;
			case "des":
				result = string.Join("|", this._des);
				break;
			}
			return result;
		}

		public override string ToString()
		{
			string result = string.Empty;
			result = result + "{name : " + string.Join("|", this._name) + "} ";
			result = result + "{des : " + string.Join("|", this._des) + "} ";
			return result;
		}
	}

	public sealed class IAPData : IGoogle2uDB
	{
		/// <summary>
		/// Member values 0–4 are the positions of the five rows added below, so grasstier10 reads
		/// Rows[3]. This order, rowNames and the Add calls must match.
		/// </summary>
		public enum rowIds
		{
			grasstier01,
			grasstier03,
			grasstier05,
			grasstier10,
			grasstier20
		}
		public string[] rowNames = new string [] {
			"grasstier01",
			"grasstier03",
			"grasstier05",
			"grasstier10",
			"grasstier20",
		};

		public List<IAPDataRow> Rows = new List<IAPDataRow>();

		public static IAPData Instance
		{
			get
			{
				return IAPData.NestedIAPData.instance;
			}
		}

		private IAPData()
		{
			this.Rows.Add(new IAPDataRow("grasstier01","草结晶 1000个|1000 Grass Stones"," | "));
			this.Rows.Add(new IAPDataRow("grasstier03","草结晶 3150个|3150 Grass Stones","优惠150个|+ 150 extra Grass Stones"));
			this.Rows.Add(new IAPDataRow("grasstier05","草结晶 5250个|5250 Grass Stones","优惠250个|+ 250 extra Grass Stones"));
			this.Rows.Add(new IAPDataRow("grasstier10","草结晶 11000个|11000 Grass Stones","优惠1000个|+ 1000 extra Grass Stones"));
			this.Rows.Add(new IAPDataRow("grasstier20","草结晶 22000个|22000 Grass Stones","优惠2000个|+ 2000 extra Grass Stones"));
		}

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow result;
			try
			{
				result = this.Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
				result = null;
			}
			return result;
		}

		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow result;
			try
			{
				result = this.Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex)
			{
				Debug.LogError(in_RowID + " not found: " + ex.Message);
				result = null;
			}
			return result;
		}

		public IAPDataRow GetRow(rowIds in_RowID)
		{
			IAPDataRow result;
			try
			{
				result = this.Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex)
			{
				Debug.LogError(in_RowID + " not found: " + ex.Message);
				result = null;
			}
			return result;
		}

		public IAPDataRow GetRow(string in_RowString)
		{
			IAPDataRow result;
			try
			{
				result = this.Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
				result = null;
			}
			return result;
		}

		private class NestedIAPData
		{
			internal static readonly IAPData instance;

			static NestedIAPData()
			{
				IAPData.NestedIAPData.instance = new IAPData();
			}
		}
	}
}
