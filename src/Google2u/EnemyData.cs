using System;
using System.Collections.Generic;


namespace Google2u
{
	/// <summary>
	/// This auto-generated EnemyData class is a C# representation of your Enemy Google Sheet
	/// </summary>
	public sealed class EnemyData : IGoogle2uDB
	{
		/// <summary>
		/// Each member's ordinal is used directly as a position in Rows. The order here must stay
		/// identical to the order of Rows.Add calls in the constructor and to rowNames. Inserting
		/// or reordering a member shifts every later lookup to the wrong enemy.
		/// </summary>
		public enum rowIds
		{
			enemy0
			,enemy1
			,enemy2
			,enemy3
			,enemy4
			,enemy5
			,enemy6
			,enemy7
			,enemy8
			,enemy9
			,enemy10
			,enemy11
			,enemy12
			,enemy13
			,enemy14
			,enemy15
			,enemy16
			,enemy17
			,enemy18
			,enemy19
			,enemy20
			,enemy21
			,enemy22
			,enemy23
			,enemy24
			,enemy25
			,enemy26
			,enemy27
			,enemy28
			,enemy29
			,enemy30
			,enemy31
			,elite0
			,elite1
			,elite2
			,elite3
			,elite4
			,elite5
			,elite6
			,elite7
			,elite8
			,elite9
			,elite10
			,elite11
			,elite12
			,elite13
			,elite14
			,elite15
			,elite16
			,elite17
			,elite18
			,elite19
			,elite20
			,elite21
			,elite22
			,elite23
			,elite24
			,boss0
			,boss1
			,boss2
			,boss3
			,boss4
			,boss5
		};

		// This is used to convert between enum and string value
		public string[] rowNames =
		{
			"enemy0"
			,"enemy1"
			,"enemy2"
			,"enemy3"
			,"enemy4"
			,"enemy5"
			,"enemy6"
			,"enemy7"
			,"enemy8"
			,"enemy9"
			,"enemy10"
			,"enemy11"
			,"enemy12"
			,"enemy13"
			,"enemy14"
			,"enemy15"
			,"enemy16"
			,"enemy17"
			,"enemy18"
			,"enemy19"
			,"enemy20"
			,"enemy21"
			,"enemy22"
			,"enemy23"
			,"enemy24"
			,"enemy25"
			,"enemy26"
			,"enemy27"
			,"enemy28"
			,"enemy29"
			,"enemy30"
			,"enemy31"
			,"elite0"
			,"elite1"
			,"elite2"
			,"elite3"
			,"elite4"
			,"elite5"
			,"elite6"
			,"elite7"
			,"elite8"
			,"elite9"
			,"elite10"
			,"elite11"
			,"elite12"
			,"elite13"
			,"elite14"
			,"elite15"
			,"elite16"
			,"elite17"
			,"elite18"
			,"elite19"
			,"elite20"
			,"elite21"
			,"elite22"
			,"elite23"
			,"elite24"
			,"boss0"
			,"boss1"
			,"boss2"
			,"boss3"
			,"boss4"
			,"boss5"
		};

		/// <summary>
		/// Filled once in the private constructor. Position i holds the row for the rowIds member
		/// whose ordinal is i; for example, elite0 has ordinal 32 and is the 33rd row added.
		/// </summary>
		public List<EnemyDataRow> Rows = new List<EnemyDataRow>();

		/// <summary>
		/// The Add calls below must follow rowIds order exactly, because lookups index Rows by enum
		/// ordinal, not by the _ID text.
		/// </summary>
		private EnemyData ()
		{
			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy0"
				/* _index */ ,"0"
				/* _level */ ,"0"
				/* _job */ ,"Plant"
				/* _name */ ,"绿草史莱姆|Weed slime"
				/* _lv */ ,"4"
				/* _exp */ ,"4"
				/* _core */ ,"4"
				/* _stone */ ,"1"
				,"3"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy1"
				/* _index */ ,"1"
				/* _level */ ,"1"
				/* _job */ ,"Animal"
				/* _name */ ,"老鼠|Mouse"
				/* _lv */ ,"8"
				/* _exp */ ,"4"
				/* _core */ ,"7"
				/* _stone */ ,"2"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy2"
				/* _index */ ,"2"
				/* _level */ ,"2"
				/* _job */ ,"Insect"
				/* _name */ ,"蜘蛛|Spider"
				/* _lv */ ,"15"
				/* _exp */ ,"7"
				/* _core */ ,"10"
				/* _stone */ ,"4"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy3"
				/* _index */ ,"3"
				/* _level */ ,"3"
				/* _job */ ,"Insect"
				/* _name */ ,"蝎子|Scorpion"
				/* _lv */ ,"20"
				/* _exp */ ,"7"
				/* _core */ ,"13"
				/* _stone */ ,"5"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy4"
				/* _index */ ,"4"
				/* _level */ ,"4"
				/* _job */ ,"Insect"
				/* _name */ ,"蚯蚓|Earthworm"
				/* _lv */ ,"25"
				/* _exp */ ,"10"
				/* _core */ ,"16"
				/* _stone */ ,"6"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy5"
				/* _index */ ,"5"
				/* _level */ ,"5"
				/* _job */ ,"Reptile"
				/* _name */ ,"蛇|Snake"
				/* _lv */ ,"30"
				/* _exp */ ,"10"
				/* _core */ ,"19"
				/* _stone */ ,"7"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy6"
				/* _index */ ,"6"
				/* _level */ ,"6"
				/* _job */ ,"Insect|Floating"
				/* _name */ ,"蜜蜂|Bee"
				/* _lv */ ,"8"
				/* _exp */ ,"4"
				/* _core */ ,"4"
				/* _stone */ ,"2"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy7"
				/* _index */ ,"7"
				/* _level */ ,"7"
				/* _job */ ,"Animal|Floating"
				/* _name */ ,"蝙蝠|Bat"
				/* _lv */ ,"19"
				/* _exp */ ,"4"
				/* _core */ ,"7"
				/* _stone */ ,"3"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy8"
				/* _index */ ,"8"
				/* _level */ ,"8"
				/* _job */ ,"Reptile|Aquatic"
				/* _name */ ,"螃蟹|Crab"
				/* _lv */ ,"23"
				/* _exp */ ,"7"
				/* _core */ ,"10"
				/* _stone */ ,"5"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy9"
				/* _index */ ,"9"
				/* _level */ ,"9"
				/* _job */ ,"Reptile|Aquatic"
				/* _name */ ,"乌龟|Turtle"
				/* _lv */ ,"30"
				/* _exp */ ,"7"
				/* _core */ ,"13"
				/* _stone */ ,"6"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy10"
				/* _index */ ,"10"
				/* _level */ ,"10"
				/* _job */ ,"Aquatic"
				/* _name */ ,"章鱼|Octopus"
				/* _lv */ ,"38"
				/* _exp */ ,"10"
				/* _core */ ,"16"
				/* _stone */ ,"8"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy11"
				/* _index */ ,"11"
				/* _level */ ,"11"
				/* _job */ ,"Reptile|Aquatic"
				/* _name */ ,"鳄鱼|Crocodie"
				/* _lv */ ,"45"
				/* _exp */ ,"13"
				/* _core */ ,"19"
				/* _stone */ ,"9"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy12"
				/* _index */ ,"12"
				/* _level */ ,"12"
				/* _job */ ,"Aquatic"
				/* _name */ ,"青蛙|Frog"
				/* _lv */ ,"52"
				/* _exp */ ,"16"
				/* _core */ ,"22"
				/* _stone */ ,"11"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy13"
				/* _index */ ,"13"
				/* _level */ ,"13"
				/* _job */ ,"Plant|Animal"
				/* _name */ ,"拟花虫|Flower-like"
				/* _lv */ ,"59"
				/* _exp */ ,"19"
				/* _core */ ,"25"
				/* _stone */ ,"12"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy14"
				/* _index */ ,"14"
				/* _level */ ,"14"
				/* _job */ ,"Plant|Reptile"
				/* _name */ ,"蘑菇龟|Shroom turtle"
				/* _lv */ ,"66"
				/* _exp */ ,"22"
				/* _core */ ,"28"
				/* _stone */ ,"14"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy15"
				/* _index */ ,"15"
				/* _level */ ,"15"
				/* _job */ ,"Reptile"
				/* _name */ ,"刺龟|Spike turtle"
				/* _lv */ ,"73"
				/* _exp */ ,"25"
				/* _core */ ,"31"
				/* _stone */ ,"16"
				,"3"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy16"
				/* _index */ ,"16"
				/* _level */ ,"16"
				/* _job */ ,"Plant"
				/* _name */ ,"小蘑菇|Small shroom"
				/* _lv */ ,"80"
				/* _exp */ ,"28"
				/* _core */ ,"34"
				/* _stone */ ,"17"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy17"
				/* _index */ ,"17"
				/* _level */ ,"17"
				/* _job */ ,"Plant"
				/* _name */ ,"中蘑菇|Mid shroom"
				/* _lv */ ,"87"
				/* _exp */ ,"31"
				/* _core */ ,"37"
				/* _stone */ ,"19"
				,"3"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy18"
				/* _index */ ,"18"
				/* _level */ ,"18"
				/* _job */ ,"Plant"
				/* _name */ ,"食肉植物|Animal eater"
				/* _lv */ ,"94"
				/* _exp */ ,"34"
				/* _core */ ,"40"
				/* _stone */ ,"21"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy19"
				/* _index */ ,"19"
				/* _level */ ,"19"
				/* _job */ ,"Plant"
				/* _name */ ,"森林章鱼|Forrest Octopus"
				/* _lv */ ,"101"
				/* _exp */ ,"37"
				/* _core */ ,"43"
				/* _stone */ ,"22"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy20"
				/* _index */ ,"20"
				/* _level */ ,"20"
				/* _job */ ,"Floating|Element"
				/* _name */ ,"鬼火|Soul"
				/* _lv */ ,"108"
				/* _exp */ ,"40"
				/* _core */ ,"46"
				/* _stone */ ,"24"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy21"
				/* _index */ ,"21"
				/* _level */ ,"21"
				/* _job */ ,"Floating|Element"
				/* _name */ ,"燃烧的头盖骨|Skull"
				/* _lv */ ,"115"
				/* _exp */ ,"43"
				/* _core */ ,"49"
				/* _stone */ ,"25"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy22"
				/* _index */ ,"22"
				/* _level */ ,"22"
				/* _job */ ,"Undead"
				/* _name */ ,"宝箱怪|Mimic"
				/* _lv */ ,"122"
				/* _exp */ ,"46"
				/* _core */ ,"52"
				/* _stone */ ,"27"
				,"3"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy23"
				/* _index */ ,"23"
				/* _level */ ,"23"
				/* _job */ ,"Undead"
				/* _name */ ,"陷阱|Gimmick"
				/* _lv */ ,"210"
				/* _exp */ ,"37"
				/* _core */ ,"73"
				/* _stone */ ,"40"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy24"
				/* _index */ ,"24"
				/* _level */ ,"24"
				/* _job */ ,"Floating|Undead"
				/* _name */ ,"妖怪|Ghost"
				/* _lv */ ,"220"
				/* _exp */ ,"40"
				/* _core */ ,"76"
				/* _stone */ ,"42"
				,"3"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy25"
				/* _index */ ,"25"
				/* _level */ ,"25"
				/* _job */ ,"Undead"
				/* _name */ ,"死神|Death"
				/* _lv */ ,"230"
				/* _exp */ ,"40"
				/* _core */ ,"79"
				/* _stone */ ,"43"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy26"
				/* _index */ ,"26"
				/* _level */ ,"26"
				/* _job */ ,"None"
				/* _name */ ,"泥人偶|Mud doll"
				/* _lv */ ,"240"
				/* _exp */ ,"43"
				/* _core */ ,"82"
				/* _stone */ ,"45"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy27"
				/* _index */ ,"27"
				/* _level */ ,"27"
				/* _job */ ,"None"
				/* _name */ ,"石人偶|Stone doll"
				/* _lv */ ,"250"
				/* _exp */ ,"43"
				/* _core */ ,"85"
				/* _stone */ ,"47"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy28"
				/* _index */ ,"28"
				/* _level */ ,"28"
				/* _job */ ,"Animal"
				/* _name */ ,"老鼠战士|Mouse fighter"
				/* _lv */ ,"260"
				/* _exp */ ,"46"
				/* _core */ ,"88"
				/* _stone */ ,"49"
				,"3"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy29"
				/* _index */ ,"29"
				/* _level */ ,"29"
				/* _job */ ,"Animal"
				/* _name */ ,"老鼠骑士|Mouse knight"
				/* _lv */ ,"270"
				/* _exp */ ,"46"
				/* _core */ ,"91"
				/* _stone */ ,"50"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy30"
				/* _index */ ,"30"
				/* _level */ ,"30"
				/* _job */ ,"Evil"
				/* _name */ ,"恶魔|Devil"
				/* _lv */ ,"280"
				/* _exp */ ,"49"
				/* _core */ ,"94"
				/* _stone */ ,"52"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "enemy31"
				/* _index */ ,"31"
				/* _level */ ,"31"
				/* _job */ ,"Evil"
				/* _name */ ,"王级恶魔|King devil"
				/* _lv */ ,"290"
				/* _exp */ ,"49"
				/* _core */ ,"97"
				/* _stone */ ,"54"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			// The _index column restarts at 0 for elites and again for bosses, so _index alone is
			// not unique across the table. _level continues from 32 for elites, while boss rows
			// reuse lower _level values.
			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite0"
				/* _index */ ,"0"
				/* _level */ ,"32"
				/* _job */ ,"None"
				/* _name */ ,"红果冻|Weed slime"
				/* _lv */ ,"40"
				/* _exp */ ,"10"
				/* _core */ ,"5"
				/* _stone */ ,"6"
				,"7"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite1"
				/* _index */ ,"1"
				/* _level */ ,"33"
				/* _job */ ,"Animal|Floating"
				/* _name */ ,"鸟|鸟"
				/* _lv */ ,"50"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"9"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite2"
				/* _index */ ,"2"
				/* _level */ ,"34"
				/* _job */ ,"Animal|Floating"
				/* _name */ ,"影鸟|影鸟"
				/* _lv */ ,"40"
				/* _exp */ ,"10"
				/* _core */ ,"5"
				/* _stone */ ,"6"
				,"12"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite3"
				/* _index */ ,"3"
				/* _level */ ,"35"
				/* _job */ ,"Animal|Floating"
				/* _name */ ,"冠鸟|冠鸟"
				/* _lv */ ,"40"
				/* _exp */ ,"10"
				/* _core */ ,"5"
				/* _stone */ ,"6"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite4"
				/* _index */ ,"4"
				/* _level */ ,"36"
				/* _job */ ,"Animal"
				/* _name */ ,"野猪|野猪"
				/* _lv */ ,"60"
				/* _exp */ ,"18"
				/* _core */ ,"19"
				/* _stone */ ,"12"
				,"12"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite5"
				/* _index */ ,"5"
				/* _level */ ,"37"
				/* _job */ ,"Plant"
				/* _name */ ,"仙人掌|仙人掌"
				/* _lv */ ,"100"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"15"
				,"8"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite6"
				/* _index */ ,"6"
				/* _level */ ,"38"
				/* _job */ ,"Undead"
				/* _name */ ,"古代兵|古代兵"
				/* _lv */ ,"150"
				/* _exp */ ,"18"
				/* _core */ ,"19"
				/* _stone */ ,"23"
				,"7"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite7"
				/* _index */ ,"7"
				/* _level */ ,"39"
				/* _job */ ,"Undead"
				/* _name */ ,"古代骑士|古代骑士"
				/* _lv */ ,"80"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"13"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite8"
				/* _index */ ,"8"
				/* _level */ ,"40"
				/* _job */ ,"Animal"
				/* _name */ ,"麒麟神|麒麟神"
				/* _lv */ ,"200"
				/* _exp */ ,"22"
				/* _core */ ,"26"
				/* _stone */ ,"31"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite9"
				/* _index */ ,"9"
				/* _level */ ,"41"
				/* _job */ ,"None"
				/* _name */ ,"岩巨人|岩巨人"
				/* _lv */ ,"50"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"9"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite10"
				/* _index */ ,"10"
				/* _level */ ,"42"
				/* _job */ ,"Plant"
				/* _name */ ,"树巨人|树巨人"
				/* _lv */ ,"120"
				/* _exp */ ,"18"
				/* _core */ ,"19"
				/* _stone */ ,"19"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite11"
				/* _index */ ,"11"
				/* _level */ ,"43"
				/* _job */ ,"Undead"
				/* _name */ ,"死神|死神"
				/* _lv */ ,"160"
				/* _exp */ ,"22"
				/* _core */ ,"26"
				/* _stone */ ,"26"
				,"7"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite12"
				/* _index */ ,"12"
				/* _level */ ,"44"
				/* _job */ ,"Reptile"
				/* _name */ ,"蜥蜴战士|蜥蜴战士"
				/* _lv */ ,"80"
				/* _exp */ ,"26"
				/* _core */ ,"33"
				/* _stone */ ,"17"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite13"
				/* _index */ ,"13"
				/* _level */ ,"45"
				/* _job */ ,"Reptile"
				/* _name */ ,"蜥蜴骑士|蜥蜴骑士"
				/* _lv */ ,"200"
				/* _exp */ ,"26"
				/* _core */ ,"33"
				/* _stone */ ,"32"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite14"
				/* _index */ ,"14"
				/* _level */ ,"46"
				/* _job */ ,"Animal"
				/* _name */ ,"米诺陶斯|米诺陶斯"
				/* _lv */ ,"100"
				/* _exp */ ,"34"
				/* _core */ ,"47"
				/* _stone */ ,"22"
				,"8"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite15"
				/* _index */ ,"15"
				/* _level */ ,"47"
				/* _job */ ,"Floating"
				/* _name */ ,"不死鸟|不死鸟"
				/* _lv */ ,"110"
				/* _exp */ ,"38"
				/* _core */ ,"54"
				/* _stone */ ,"25"
				,"8"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite16"
				/* _index */ ,"16"
				/* _level */ ,"48"
				/* _job */ ,"Reptile"
				/* _name */ ,"恐龙|恐龙"
				/* _lv */ ,"240"
				/* _exp */ ,"30"
				/* _core */ ,"40"
				/* _stone */ ,"38"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite17"
				/* _index */ ,"17"
				/* _level */ ,"49"
				/* _job */ ,"Reptile"
				/* _name */ ,"火龙|火龙"
				/* _lv */ ,"130"
				/* _exp */ ,"46"
				/* _core */ ,"68"
				/* _stone */ ,"30"
				,"8"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite18"
				/* _index */ ,"18"
				/* _level */ ,"50"
				/* _job */ ,"Plant"
				/* _name */ ,"树人|树人"
				/* _lv */ ,"50"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"9"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite19"
				/* _index */ ,"19"
				/* _level */ ,"51"
				/* _job */ ,"Animal"
				/* _name */ ,"狼|狼"
				/* _lv */ ,"280"
				/* _exp */ ,"34"
				/* _core */ ,"47"
				/* _stone */ ,"45"
				,"7"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite20"
				/* _index */ ,"20"
				/* _level */ ,"52"
				/* _job */ ,"Animal"
				/* _name */ ,"犬神|犬神"
				/* _lv */ ,"50"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"9"
				,"7"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite21"
				/* _index */ ,"21"
				/* _level */ ,"53"
				/* _job */ ,"Element"
				/* _name */ ,"水神|水神"
				/* _lv */ ,"50"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"9"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite22"
				/* _index */ ,"22"
				/* _level */ ,"54"
				/* _job */ ,"Element"
				/* _name */ ,"火神|火神"
				/* _lv */ ,"320"
				/* _exp */ ,"38"
				/* _core */ ,"54"
				/* _stone */ ,"51"
				,"6"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite23"
				/* _index */ ,"23"
				/* _level */ ,"55"
				/* _job */ ,"Element"
				/* _name */ ,"风神|风神"
				/* _lv */ ,"50"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"9"
				,"7"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "elite24"
				/* _index */ ,"24"
				/* _level */ ,"56"
				/* _job */ ,"Element"
				/* _name */ ,"土神|土神"
				/* _lv */ ,"50"
				/* _exp */ ,"14"
				/* _core */ ,"12"
				/* _stone */ ,"9"
				,"5"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			// Boss rows break the ascending _level pattern: 28, 46, 43, then 28 three times.
			Rows.Add (new EnemyDataRow(
				/* _ID */ "boss0"
				/* _index */ ,"0"
				/* _level */ ,"28"
				/* _job */ ,"Animal"
				/* _name */ ,"老鼠头子|Boss mouse"
				/* _lv */ ,"300"
				/* _exp */ ,"19"
				/* _core */ ,"34"
				/* _stone */ ,"44"
				,"4"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "boss1"
				/* _index */ ,"1"
				/* _level */ ,"46"
				/* _job */ ,"Animal"
				/* _name */ ,"牛王|King bull"
				/* _lv */ ,"700"
				/* _exp */ ,"28"
				/* _core */ ,"52"
				/* _stone */ ,"97"
				,"3"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "boss2"
				/* _index */ ,"2"
				/* _level */ ,"43"
				/* _job */ ,"Animal"
				/* _name */ ,"死神王|死神王"
				/* _lv */ ,"1100"
				/* _exp */ ,"37"
				/* _core */ ,"70"
				/* _stone */ ,"150"
				,"2"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "boss3"
				/* _index */ ,"3"
				/* _level */ ,"28"
				/* _job */ ,"Animal"
				/* _name */ ,"xxx|xxx"
				/* _lv */ ,"700"
				/* _exp */ ,"19"
				/* _core */ ,"34"
				/* _stone */ ,"94"
				,"2"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "boss4"
				/* _index */ ,"4"
				/* _level */ ,"28"
				/* _job */ ,"Animal"
				/* _name */ ,"xxx|xxx"
				/* _lv */ ,"700"
				/* _exp */ ,"19"
				/* _core */ ,"34"
				/* _stone */ ,"94"
				,"2"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));

			Rows.Add (new EnemyDataRow(
				/* _ID */ "boss5"
				/* _index */ ,"5"
				/* _level */ ,"28"
				/* _job */ ,"Animal"
				/* _name */ ,"xxx|xxx"
				/* _lv */ ,"700"
				/* _exp */ ,"19"
				/* _core */ ,"34"
				/* _stone */ ,"94"
				,"2"
				/* _weapon */ ,""
				/* _equipment */ ,""
				/* _prize4 */ ,""
			));
		}

		/// <summary>
		/// Always returns the same instance. The table is built once on first use of the nested
		/// holder type, and the CLR guarantees its static initializer runs once even across
		/// threads.
		/// </summary>
		public static EnemyData Instance
		{
			get
			{
				return NestedEnemyData.instance;
			}
		}


		/// <summary>
		/// Holding the instance in a nested type keeps construction from happening until Instance
		/// is first read.
		/// </summary>
		private class NestedEnemyData
		{
			internal static readonly EnemyData instance = new EnemyData();
		}


		/// <summary>
		/// Given a string naming one of rowIds it will return a IGoogle2uRow reference
		/// </summary>
		/// <returns>
		/// A IGoogle2uRow that you can cast to a type of EnemyDataRow
		/// </returns>
		/// <param name='in_RowString'>
		/// The name of a member of rowIds from the list above
		/// </param>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			// Stays null when the lookup fails, so callers must null-check.
			IGoogle2uRow result = null;
			try
			{
                // Enum.Parse is case-sensitive and also accepts numeric text, so "3" resolves to
                // enemy3. A null string throws ArgumentNullException, and a number past the last
                // row makes the list indexer throw ArgumentOutOfRangeException. Both derive from
                // ArgumentException, so they are logged here and null is returned.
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
				// The cast gives the row position directly, for example boss0 maps to 57.
				result = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex)
			{
				UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
			}

			return result;
		}


		/// Given an enum of type rowIds it will return a EnemyDataRow reference rather than IGoogle2uRow.
		/// @useful if you want all the custom type functions
		public EnemyDataRow GetRow(rowIds in_RowID)
		{
			EnemyDataRow result = null;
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


		/// Given an string it will return a EnemyDataRow reference rather than IGoogle2uRow.
		/// @useful if you want all the custom type functions
		public EnemyDataRow GetRow(string in_RowString)
		{
			EnemyDataRow result = null;
			try
			{
                // Same parsing rules as the string overload of GetGenRow. Bad or null text logs an
                // error and returns null instead of throwing.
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
