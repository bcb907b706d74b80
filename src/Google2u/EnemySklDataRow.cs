/*
 * Turns one spreadsheet row of strings into typed fields. The constructor parses the index as an
 * integer and splits the name and description on '|' into lists. The accessors turn those fields
 * back into strings by column position, by column name, or all at once. Lists are rejoined with
 * '|', so reading a row back gives its cells in parsed form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace Google2u
{
	[Serializable]
	/// <summary>
	/// Data row
	/// </summary>
	public class EnemySklDataRow : IGoogle2uRow
	{
		/// <summary>
		/// Left at 0 when the index text fails to parse; only an error is logged.
		/// </summary>
		public Int32 _index;
		public List<string> _name;
		public List<string> _des;

		public EnemySklDataRow(
			string __ID
			,string __index
			,string __name
			,string __des
		)
		{
			_name = new List<string>();
			_des = new List<string>();

			Int32 tempInt32;
			if(int.TryParse(__index, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt32)) 
			{
				_index = tempInt32;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert _index string: " + __index + " to int");
			}


			// Empty pieces are dropped before trimming, so "a||b" gives ["a","b"] while "a| |b"
			// keeps a blank middle entry; a null name string throws here.
			var lines = __name.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
			for (int lineNum = 0; lineNum < lines.Length; ++lineNum)
			{
				_name.Add(lines[lineNum].Trim());
			}


			lines = __des.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
			for (int lineNum = 0; lineNum < lines.Length; ++lineNum)
			{
				_des.Add(lines[lineNum].Trim());
			}


		}


		#region Array Accessor
		/// <summary>
		/// Gets the length of the data row.
		/// </summary>
		/// <value>
		/// The length.
		/// </value>
		public int Length
		{
			// Matches the three cases 0 to 2 of GetStringDataByIndex; any other index yields an
			// empty string.
			get { return 3;	}
		}


		/// <summary>
		/// Gets the <see cref="Google2u.EnemySklDataRow"/> string value at the specified column index.
		/// </summary>
		/// <param name='i'>
		/// column index
		/// </param>
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		#endregion // Array Accessor


		#region Accessor funcs
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			switch (index)
			{
			case 0:
				ret = _index.ToString() ;
				break;
			case 1:
				ret = string.Join("|", _name) ;
				break;
			case 2:
				ret = string.Join("|", _des) ;
				break;
			}

			return ret;
		}

		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			// Column names match case-sensitively and without the leading underscore; an unknown
			// name returns an empty string.
			switch (colID)
			{
			case "index":
				ret = _index.ToString() ;
				break;
			case "name":
				ret = string.Join("|", _name) ;
				break;
			case "des":
				ret = string.Join("|", _des) ;
				break;
			}

			return ret;
		}


		public override string ToString()
		{
			string outputString = string.Empty;
			
			outputString += "{index : " + _index.ToString() + "} ";
			outputString += "{name : " + string.Join("|", _name) + "} ";
			outputString += "{des : " + string.Join("|", _des) + "} ";

			return outputString;
		}
		#endregion //Accessor funcs
	}
}
