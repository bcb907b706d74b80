using System;
using System.Collections.Generic;


namespace Google2u
{
	/// <summary>
	/// This auto-generated EnemySklData class is a C# representation of your EnemySkl Google Sheet
	/// </summary>
	public sealed class EnemySklData : IGoogle2uDB
	{
		/// <summary>
		/// Ordinals index Rows directly, so this order must match the constructor's Add order and
		/// rowNames.
		/// </summary>
		public enum rowIds
		{
			plantGrass
			,cutGrass
			,enemySkl2
			,enemySkl3
			,enemySkl4
		};

		// This is used to convert between enum and string value
		public string[] rowNames =
		{
			"plantGrass"
			,"cutGrass"
			,"enemySkl2"
			,"enemySkl3"
			,"enemySkl4"
		};

		public List<EnemySklDataRow> Rows = new List<EnemySklDataRow>();

		/// <summary>
		/// Rows are added in rowIds order. Each name and des cell holds a Chinese part and an
		/// English part separated by '|', which the row constructor splits into two list entries.
		/// </summary>
		private EnemySklData ()
		{
			Rows.Add (new EnemySklDataRow(
				/* _ID */ "plantGrass"
				/* _index */ ,"0"
				/* _name */ ,"植草|Plant grass"
				/* _des */ ,"在周围植草|description of Plant grass"
			));

			Rows.Add (new EnemySklDataRow(
				/* _ID */ "cutGrass"
				/* _index */ ,"1"
				/* _name */ ,"割草|Cut grass"
				/* _des */ ,"将周围的草割掉|description of Cut grass"
			));

			Rows.Add (new EnemySklDataRow(
				/* _ID */ "enemySkl2"
				/* _index */ ,"2"
				/* _name */ ,"呼唤同伴|Call friend"
				/* _des */ ,"呼唤同伴|description of Call friend"
			));

			Rows.Add (new EnemySklDataRow(
				/* _ID */ "enemySkl3"
				/* _index */ ,"3"
				/* _name */ ,"喊叫|Scream"
				/* _des */ ,"惊醒睡在周围的敌人|description of Scream"
			));

			Rows.Add (new EnemySklDataRow(
				/* _ID */ "enemySkl4"
				/* _index */ ,"4"
				/* _name */ ,"移动|Move"
				/* _des */ ,"移动到相邻的格子|description of Move"
			));
		}

		/// <summary>
		/// Always the same table, built once on first access through the nested holder type.
		/// </summary>
		public static EnemySklData Instance
		{
			get
			{
				return NestedEnemySklData.instance;
			}
		}


		private class NestedEnemySklData
		{
			internal static readonly EnemySklData instance = new EnemySklData();
		}


		/// <summary>
		/// Given a string naming one of rowIds it will return a IGoogle2uRow reference
		/// </summary>
		/// <returns>
		/// A IGoogle2uRow that you can cast to a type of EnemySklDataRow
		/// </returns>
		/// <param name='in_RowString'>
		/// The name of a member of rowIds from the list above
		/// </param>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow result = null;
			try
			{
                // Case-sensitive parse. Numeric text such as "2" selects enemySkl2. Null or
                // out-of-range input ends as an ArgumentException, which is logged, and the method
                // returns null.
                result = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}

			return result;
		}


		/// <summary>
		/// Given an enum of type rowIds it will return a IGoogle2uRow reference
		/// </summary>
		/// <param name='in_RowID'>
		/// A enum in the form of rowIds from the list above
		/// </param>
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow result = null;
			try
			{
				result = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex)
			{
				UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
			}

			return result;
		}


		/// Given an enum of type rowIds it will return a EnemySklDataRow reference rather than IGoogle2uRow.
		/// @useful if you want all the custom type functions
		public EnemySklDataRow GetRow(rowIds in_RowID)
		{
			EnemySklDataRow result = null;
			try
			{
				// The enum ordinal is the list position, for example enemySkl3 maps to Rows[3].
				result = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex)
			{
				UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
			}

			return result;
		}


		/// Given an string it will return a EnemySklDataRow reference rather than IGoogle2uRow.
		/// @useful if you want all the custom type functions
		public EnemySklDataRow GetRow(string in_RowString)
		{
			EnemySklDataRow result = null;
			try
			{
                // Unknown, null or out-of-range text is logged and yields null, so callers must
                // check the result.
                result = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}

			return result;
		}


	}
}
