/*
 * Holds a fixed table of 38 equipment rows, 30 weapons followed by 8 shields, built in memory and
 * shared through a lazily created singleton. The first read of Instance runs the nested holder's
 * static constructor, which calls the private constructor that adds every row in enum order.
 * Lookups turn a rowIds value or its name into an integer and use it as a position in Rows. The
 * enum, rowNames and the Add sequence must therefore stay in the same order. A failed lookup logs
 * an error and returns null instead of throwing.
 */
using Google2u;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	public sealed class EqpData : IGoogle2uDB
	{
		/// <summary>
		/// Holder whose static constructor creates the single instance. The runtime runs a static
		/// constructor once, on first use of this holder, so the table is built only when Instance
		/// is first read.
		/// </summary>
		private class NestedEqpData
		{
			internal static readonly EqpData instance;

			static NestedEqpData()
			{
				EqpData.NestedEqpData.instance = new EqpData();
			}
		}

		/// <summary>
		/// Each member's numeric value is the row's position in Rows: Weapon0–Weapon29 are 0–29 and
		/// Shield0–Shield7 are 30–37. Inserting or reordering a member without doing the same to
		/// the Add calls makes later lookups return the wrong row.
		/// </summary>
		public enum rowIds
		{
			Weapon0,
			Weapon1,
			Weapon2,
			Weapon3,
			Weapon4,
			Weapon5,
			Weapon6,
			Weapon7,
			Weapon8,
			Weapon9,
			Weapon10,
			Weapon11,
			Weapon12,
			Weapon13,
			Weapon14,
			Weapon15,
			Weapon16,
			Weapon17,
			Weapon18,
			Weapon19,
			Weapon20,
			Weapon21,
			Weapon22,
			Weapon23,
			Weapon24,
			Weapon25,
			Weapon26,
			Weapon27,
			Weapon28,
			Weapon29,
			Shield0,
			Shield1,
			Shield2,
			Shield3,
			Shield4,
			Shield5,
			Shield6,
			Shield7,
		}
		/// <summary>
		/// Row names in the same order as rowIds, so rowNames[i] names the row at Rows[i]; for
		/// example, rowNames[30] is "Shield0".
		/// </summary>
		public string[] rowNames = new string [] {
			"Weapon0",
			"Weapon1",
			"Weapon2",
			"Weapon3",
			"Weapon4",
			"Weapon5",
			"Weapon6",
			"Weapon7",
			"Weapon8",
			"Weapon9",
			"Weapon10",
			"Weapon11",
			"Weapon12",
			"Weapon13",
			"Weapon14",
			"Weapon15",
			"Weapon16",
			"Weapon17",
			"Weapon18",
			"Weapon19",
			"Weapon20",
			"Weapon21",
			"Weapon22",
			"Weapon23",
			"Weapon24",
			"Weapon25",
			"Weapon26",
			"Weapon27",
			"Weapon28",
			"Weapon29",
			"Shield0",
			"Shield1",
			"Shield2",
			"Shield3",
			"Shield4",
			"Shield5",
			"Shield6",
			"Shield7",
		};
		/// <summary>
		/// Lookups index this list by position, so inserting or removing entries at runtime shifts
		/// which row each rowIds value returns.
		/// </summary>
		public List<EqpDataRow> Rows = new List<EqpDataRow>();

		/// <summary>
		/// The first read builds all rows through the nested static constructor; later reads return
		/// the same object.
		/// </summary>
		public static EqpData Instance
		{
			get
			{
				return EqpData.NestedEqpData.instance;
			}
		}

		/// <summary>
		/// Adds one row per rowIds member, in enum order. The lookups below never read the first
		/// argument and rely on position alone.
		/// </summary>
		private EqpData()
		{
			this.Rows.Add(new EqpDataRow("Weapon0","0","96","短刀|Weapon0","护身用的刀子。|des of Weapon0","Weapon","2","2","10","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon1","1","97","短剑|Weapon1","刀身很短的剑。|des of Weapon1","Weapon","2","4","10","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon2","2","98","十字剑|Weapon2","可以对敌人进行十字攻击。|des of Weapon2","Weapon","2","6","10","0","Cross","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon3","3","99","风斩刀|Weapon3","对浮空的敌人很有效果。|des of Weapon3","Weapon","2","5","10","0","xFloating","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon4","4","100","小李飞刀|Weapon4","也可以装备在身上、但投掷的效果更好。|des of Weapon4","Weapon","2","1","20","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon5","5","101","暗杀匕首|Weapon5","用于暗杀、攻击必然命中。|des of Weapon5","Weapon","2","3","25","0","Hit","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon6","6","102","装饰枪|Weapon6","带有装饰品的用于观赏的枪。|des of Weapon6","Weapon","2","3","10","1","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon7","7","103","手斧|Weapon7","容易上手的斧。|des of Weapon7","Weapon","2","2","10","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon8","8","104","赤斧|Weapon8","用于切砍植物的斧。|des of Weapon8","Weapon","2","3","10","0","xPlant","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon9","9","105","屠兽者|Weapon9","用于杀死野兽的斧。|des of Weapon9","Weapon","2","4","10","0","xAnimal","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon10","10","106","垂直斧|Weapon10","可以将敌人从头垂直劈开。|des of Weapon10","Weapon","2","5","10","0","Virtical","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon11","11","107","木枪|Weapon11","用木制成的长枪。|des of Weapon11","Weapon","2","3","15","1","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon12","12","108","斧枪|Weapon12","骑士们最爱用的长枪。|des of Weapon12","Weapon","2","5","15","2","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon13","13","109","铁枪|Weapon13","用铁制成的长枪。|des of Weapon13","Weapon","2","7","15","2","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon14","14","110","割草镰|Weapon14","割草用的镰刀。|des of Weapon14","Weapon","2","3","10","0","Horizontal","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon15","15","111","死神镰|Weapon15","据说是属于死神的镰刀。|des of Weapon15","Weapon","2","5","10","0","Xmark","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon16","16","112","木棒|Weapon16","普通的木棒。|des of Weapon16","Weapon","2","2","10","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon17","17","113","木剑|Weapon17","用木制成的剑。|des of Weapon17","Weapon","2","2","10","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon18","18","114","短杖|Weapon18","很短的杖。|des of Weapon18","Weapon","2","2","10","0","","0.2"));
			this.Rows.Add(new EqpDataRow("Weapon19","19","115","长杖|Weapon19","很长的杖。|des of Weapon19","Weapon","2","4","10","0","","0.4"));
			this.Rows.Add(new EqpDataRow("Weapon20","20","116","魔法杖|Weapon20","头部装有魔石。|des of Weapon20","Weapon","2","4","20","0","","0.95"));
			this.Rows.Add(new EqpDataRow("Weapon21","21","117","无头杖|Weapon21","被取掉了魔石的魔法杖。|des of Weapon21","Weapon","2","4","20","0","","0.6"));
			this.Rows.Add(new EqpDataRow("Weapon22","22","118","赤杖|Weapon22","红色的杖。|des of Weapon22","Weapon","2","4","10","0","","0.75"));
			this.Rows.Add(new EqpDataRow("Weapon23","23","119","蓝杖|Weapon23","蓝色的杖。|des of Weapon23","Weapon","2","4","10","0","","0.75"));
			this.Rows.Add(new EqpDataRow("Weapon24","24","120","炎之三叉戟|Weapon24","附有火焰的三叉戟。|des of Weapon24","Weapon","2","7","20","3","","0.1"));
			this.Rows.Add(new EqpDataRow("Weapon25","25","121","冰之三叉戟|Weapon25","附有寒冰的三叉戟。|des of Weapon25","Weapon","2","7","20","3","","0.1"));
			this.Rows.Add(new EqpDataRow("Weapon26","26","128","藤蔓鞭|Weapon26","用藤蔓制成的鞭子。|des of Weapon26","Weapon","2","3","5","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon27","27","129","结实的鞭子|Weapon27","用结实的材料所制成的鞭子。|des of Weapon27","Weapon","2","5","5","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon28","28","130","蔷薇之鞭|Weapon28","带有刺的鞭子。|des of Weapon28","Weapon","2","7","5","0","","0.01"));
			this.Rows.Add(new EqpDataRow("Weapon29","29","131","双截棍|Weapon29","普通的双截棍。|des of Weapon29","Weapon","2","6","5","0","","0.01"));
			// Shields start at list position 30, but the second argument restarts at 0, so that
			// value is not the list position: Shield3 carries "3" but sits at Rows[33].
			this.Rows.Add(new EqpDataRow("Shield0","0","144","皮盾|Shield0","用皮革制成的盾。|des of Shield0","Shield","2","0","10","2","","0.01"));
			this.Rows.Add(new EqpDataRow("Shield1","1","145","木盾|Shield1","用木制成的盾。|des of Shield1","Shield","2","0","10","3","","0.01"));
			this.Rows.Add(new EqpDataRow("Shield2","2","146","结实的盾|Shield2","加强版木盾。|des of Shield2","Shield","2","0","10","4","","0.01"));
			this.Rows.Add(new EqpDataRow("Shield3","3","147","铁盾|Shield3","用铁制成的盾。|des of Shield3","Shield","2","0","10","5","","0.01"));
			this.Rows.Add(new EqpDataRow("Shield4","4","148","蓝盾|Shield4","闪烁着蓝色光辉的铁盾。|des of Shield4","Shield","2","0","10","6","","0.01"));
			this.Rows.Add(new EqpDataRow("Shield5","5","149","赤盾|Shield5","闪烁着红色光辉的盾。|des of Shield5","Shield","2","0","10","7","","0.01"));
			this.Rows.Add(new EqpDataRow("Shield6","6","150","纹章盾|Shield6","带有纹章的盾。|des of Shield6","Shield","2","0","10","8","","0.01"));
			this.Rows.Add(new EqpDataRow("Shield7","7","151","十字盾|Shield7","带有十字纹的盾。|des of Shield7","Shield","2","0","10","9","","0.01"));
		}

		/// <summary>
		/// Parses the name with Enum.Parse, case-sensitively, and uses the enum's number as the
		/// position: "Weapon3" gives 3 and returns Rows[3]. An unknown name throws
		/// ArgumentException and a null name throws ArgumentNullException. A numeric string such as
		/// "40" parses to an undefined value, and indexing with it throws
		/// ArgumentOutOfRangeException. All three derive from ArgumentException, so each is logged
		/// and null is returned.
		/// </summary>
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

		/// <summary>
		/// Reads Rows at the enum's numeric value with no parsing, so Shield2 returns Rows[32]. The
		/// result is exposed only through the row interface.
		/// </summary>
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

		/// <summary>
		/// Same positional read as the enum overload of GetGenRow, but it returns the concrete
		/// EqpDataRow so callers can reach its members without a cast.
		/// </summary>
		public EqpDataRow GetRow(rowIds in_RowID)
		{
			EqpDataRow result;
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

		/// <summary>
		/// Typed counterpart of the string GetGenRow. It parses the same way and also logs and
		/// returns null for unknown, null or out-of-range input, so callers must check for null.
		/// </summary>
		public EqpDataRow GetRow(string in_RowString)
		{
			EqpDataRow result;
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
	}
}
