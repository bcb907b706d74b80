/*
 * Builds one equipment row from the eleven column strings that follow the ID: six integer columns,
 * one float, one trimmed string and three lists split on '|'. Each numeric column that fails to
 * parse logs an error and keeps its default of 0, so a bad cell never stops the row from being
 * built. GetStringDataByIndex, the indexer and GetStringData read the same fields back as strings
 * in constructor order, and ToString prints them all at once.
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
	public class EqpDataRow : IGoogle2uRow
	{
		public Int32 _index;
		public Int32 _sprID;
		public List<string> _name;
		public List<string> _des;
		public string _eqpType;
		public Int32 _durability;
		public Int32 _atk;
		public Int32 _rAtk;
		public Int32 _def;
		public List<string> _mod;
		/// <summary>
		/// Parsed with the invariant culture, so "0.5" reads as one half whatever the device's
		/// locale; left at 0 when parsing fails.
		/// </summary>
		public float _modRate;

		public EqpDataRow(
			string __ID
			,string __index
			,string __sprID
			,string __name
			,string __des
			,string __eqpType
			,string __durability
			,string __atk
			,string __rAtk
			,string __def
			,string __mod
			,string __modRate
		)
		{
			_name = new List<string>();
			_des = new List<string>();
			_mod = new List<string>();

			// One scratch variable serves every integer column, but each field is assigned only
			// when its own parse succeeds, so a failed column keeps 0 rather than the previous
			// column's value.
			Int32 tempInt32;
			// NumberStyles.Any lets "1,000" parse as 1000 and "3.0" as 3, while "3.5" fails
			// because an integer cannot hold the fraction.
			if(int.TryParse(__index, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt32)) 
			{
				_index = tempInt32;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert _index string: " + __index + " to int");
			}

			if(int.TryParse(__sprID, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt32)) 
			{
				_sprID = tempInt32;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert _sprID string: " + __sprID + " to int");
			}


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


			// The equipment type stays a single string and is not split on '|', so a value
			// containing '|' keeps it; a null value throws here.
			_eqpType = __eqpType.Trim();

			if(int.TryParse(__durability, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt32)) 
			{
				_durability = tempInt32;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert _durability string: " + __durability + " to int");
			}

			if(int.TryParse(__atk, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt32)) 
			{
				_atk = tempInt32;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert _atk string: " + __atk + " to int");
			}

			if(int.TryParse(__rAtk, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt32)) 
			{
				_rAtk = tempInt32;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert _rAtk string: " + __rAtk + " to int");
			}

			if(int.TryParse(__def, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt32)) 
			{
				_def = tempInt32;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert _def string: " + __def + " to int");
			}


			// Splits like name and description: an empty mod cell gives an empty list, which the
			// accessors return as an empty string.
			lines = __mod.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
			for (int lineNum = 0; lineNum < lines.Length; ++lineNum)
			{
				_mod.Add(lines[lineNum].Trim());
			}

			float tempSingle;
			if(float.TryParse(__modRate, NumberStyles.Any, CultureInfo.InvariantCulture, out tempSingle))
			{
				_modRate = tempSingle;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert _modRate string: " + __modRate + " to float");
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
			// Counts the eleven cases 0 to 10 of GetStringDataByIndex; the ID has no column index,
			// so index 0 is _index.
			get { return 11;	}
		}


		/// <summary>
		/// Gets the <see cref="Google2u.EqpDataRow"/> string value at the specified column index.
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
			// Column order follows the constructor's parameters without the ID; indexes outside 0
			// to 10 return an empty string.
			switch (index)
			{
			case 0:
				ret = _index.ToString() ;
				break;
			case 1:
				ret = _sprID.ToString() ;
				break;
			case 2:
				ret = string.Join("|", _name) ;
				break;
			case 3:
				ret = string.Join("|", _des) ;
				break;
			case 4:
				ret = _eqpType.ToString() ;
				break;
			case 5:
				ret = _durability.ToString() ;
				break;
			case 6:
				ret = _atk.ToString() ;
				break;
			case 7:
				ret = _rAtk.ToString() ;
				break;
			case 8:
				ret = _def.ToString() ;
				break;
			case 9:
				ret = string.Join("|", _mod) ;
				break;
			case 10:
				ret = _modRate.ToString() ;
				break;
			}

			return ret;
		}

		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			// Names are matched exactly and case-sensitively, without the underscore; "atk" works,
			// "Atk" returns an empty string.
			switch (colID)
			{
			case "index":
				ret = _index.ToString() ;
				break;
			case "sprID":
				ret = _sprID.ToString() ;
				break;
			case "name":
				ret = string.Join("|", _name) ;
				break;
			case "des":
				ret = string.Join("|", _des) ;
				break;
			case "eqpType":
				ret = _eqpType.ToString() ;
				break;
			case "durability":
				ret = _durability.ToString() ;
				break;
			case "atk":
				ret = _atk.ToString() ;
				break;
			case "rAtk":
				ret = _rAtk.ToString() ;
				break;
			case "def":
				ret = _def.ToString() ;
				break;
			case "mod":
				ret = string.Join("|", _mod) ;
				break;
			case "modRate":
				ret = _modRate.ToString() ;
				break;
			}

			return ret;
		}


		/// <summary>
		/// Builds a "{column : value} " block for each column in index order, each followed by a
		/// space, so the result ends with a trailing space.
		/// </summary>
		public override string ToString()
		{
			string outputString = string.Empty;
			
			outputString += "{index : " + _index.ToString() + "} ";
			outputString += "{sprID : " + _sprID.ToString() + "} ";
			outputString += "{name : " + string.Join("|", _name) + "} ";
			outputString += "{des : " + string.Join("|", _des) + "} ";
			outputString += "{eqpType : " + _eqpType.ToString() + "} ";
			outputString += "{durability : " + _durability.ToString() + "} ";
			outputString += "{atk : " + _atk.ToString() + "} ";
			outputString += "{rAtk : " + _rAtk.ToString() + "} ";
			outputString += "{def : " + _def.ToString() + "} ";
			outputString += "{mod : " + string.Join("|", _mod) + "} ";
			outputString += "{modRate : " + _modRate.ToString() + "} ";

			return outputString;
		}
		#endregion //Accessor funcs
	}
}
