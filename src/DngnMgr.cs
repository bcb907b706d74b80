/*
 * Runs a dungeon session on a grid of tiles kept in tileAttrs. startDngn or continueDngn sets the
 * run state and calls setTilePnl. setTilePnl loads the floor's table row into crntFloorData, lays
 * out water, ground, stair and door tiles through getStage, and fills them with random grass,
 * items and enemies. Each tap goes through tileClicked, which cuts grass, fights, picks up an item
 * or changes floor, and usually ends with nextTurn so tiles tick and aggressive enemies strike.
 * Every neighbour lookup depends on clm, which is read from the panel in Start, and on tileAttrs
 * being in the panel's tile order.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Google2u;
using UniRx;

public class DngnMgr : SingletonMonoBehaviour<DngnMgr>
{
	/// <summary>
	/// One entry per grid cell, in the same order as the panel's tile buttons; index = row * clm +
	/// column, which is the layout checkTileDir and getTileIDListByRange assume.
	/// </summary>
	public List<TileAttr> tileAttrs = new List<TileAttr>();
	public int clm;//1列の配置数

	public GameObject DngnTiles;
	public GameObject DngnUIs;
	public TilePnlCtrl tilePnl;

	public TextMeshProUGUI floorTMP;
	public TextMeshProUGUI turnTMP;
	public TextMeshProUGUI grassTMP;

	/// <summary>
	/// Emits on every enemy attack and on player death; outside code subscribes through OnAttacked.
	/// </summary>
	Subject<Unit> isAttackedSbj = new Subject<Unit>();
	public System.IObservable<Unit> OnAttacked => isAttackedSbj;


	/// <summary>
	/// Index into dngnUnlockFlgs and the per-dungeon floor tables (0 to 5); it is also passed to
	/// playBGM.
	/// </summary>
	public int crntDngnID = 1;
	public string crntDngnName;
	public int crntFloorNum = 1;
	public int bossfloorNum;
	public float scoreBonus;
	public FloorAttr crntFloorData;
	public int crntDoorNum;//違うフロアに行った回数
	public int turnNum;//ターン


	/// <summary>
	/// One flag per ItemData row, rolled again in startDngn; checkItemIsUnknown, identifyItem and
	/// getUnknonwItemName index it by item row.
	/// </summary>
	public List<bool> isUnknownItem = new List<bool>();
	/// <summary>
	/// Shuffled on every startDngn, so the same item row gets a different disguise name in each
	/// run.
	/// </summary>
	public List<string> unknownName = new List<string>(){
		"天真的","疼痛的","好吃的","无情的","沉重的","坚硬的","恶心的","臭臭的","呛人的","可怕的",
		"寒冷的","阴沉的","厉害的","小气的","高高的","小小的","强悍的","巨大的","长长的","苦涩的",
		"温热的","粘粘的","渺茫的","过分的","粗粗的","笨拙的","细细的","难吃的","难看的","可喜可贺",
		"脆弱的","糟糕的","松弛的","弱小的","威严的","年轻的",
	};

	//ボス4体は必ず解放される。1体でもボスを倒すと次のダンジョンが解放されるように運用すると良い。
	public int[] dngnUnlockFlgs = { 1, 0, 0, 0, 0, 0 };

	/// <summary>
	/// Set only by scanField and cleared together by resetFieldFlags, which runs on every floor
	/// change, start, death and give-up.
	/// </summary>
	public bool ItemIsVisible = false;
	public bool EnemyIsVisible = false;
	public bool StairIsVisible = false;
	public bool DoorIsVisible = false;

	/// <summary>
	/// Kill tallies for the run, reset in startDngn; enemyDied adds mid-bosses to eliteTotal.
	/// </summary>
	public int enemyTotal = 0;
	public int eliteTotal = 0;
	public int bossTotal = 0;

	/// <summary>
	/// When on, getStage reseeds Unity's Random before building a layout, using dngnSeed1 for main
	/// floors and dngnSeed2 for side floors, so layouts repeat.
	/// </summary>
	public bool useSeed = false;
	public int dngnSeed1 = 123456;
	public int dngnSeed2 = 234567;



	void Start()
	{
		// Must run before any neighbour math, because checkTileDir and getTileIDListByRange divide
		// and offset by clm.
		clm = tilePnl.tGetClmNum();
	}

	/// <summary>
	/// Shows or hides the dungeon screen; the banner ad is shown only while the dungeon is hidden
	/// and nothing has been purchased, and stays hidden otherwise.
	/// </summary>
	public void showDngnUIs(bool isOn = true)
	{
		DngnTiles.SetActive(isOn);
		DngnUIs.SetActive(isOn);

		// admob
		if (!SingletonMonoBehaviour<IAPMgr>.Instance.hasPurchased) {
			SingletonMonoBehaviour<AdMgr>.Instance.showAdmobBanner(!isOn);
		} else {
			SingletonMonoBehaviour<AdMgr>.Instance.showAdmobBanner(false);
		}
	}

	/// <summary>ダンジョンを始める</summary>
	public void startDngn(int dngnID)
	{
		// A playTime of 0 is treated as the first session, so the tutorial opens before the run
		// starts.
		if (SingletonMonoBehaviour<PlayerMgr>.Instance.playTime==0) {
			SingletonMonoBehaviour<ViewMgr>.Instance.showHowToPlay();
		}

		DngnDataRow tDngnDataRow = DngnData.Instance.GetRow("dngn" + dngnID);


		isUnknownItem.Clear();
		// Rolls one flag per item row against the dungeon's _unknownRate; with a rate of 0.3,
		// roughly 3 in 10 item kinds start unidentified.
		for (int i = 0; i < ItemData.Instance.Rows.Count; i++) {
			isUnknownItem.Add(Random.value <= tDngnDataRow._unknownRate);
		}
		// Ordering by fresh GUIDs gives a random permutation of the disguise names.
		unknownName = unknownName.OrderBy(x => System.Guid.NewGuid()).ToList();


		// Run state is reset and a floor is built only when the dungeon is unlocked; for a locked
		// ID the later UI, save and BGM steps still run on the previous state.
		if (dngnUnlockFlgs[dngnID] > 0) {
			SingletonMonoBehaviour<PlayerMgr>.Instance.initPlayerStats();
			crntDngnName = tDngnDataRow._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
			crntDngnID = dngnID;
			crntFloorNum = 1;
			bossfloorNum = tDngnDataRow._bossFloor;
			scoreBonus = tDngnDataRow._scoreBonus;
			crntDoorNum = 0;
			enemyTotal = 0;
			eliteTotal = 0;
			bossTotal = 0;

			// setTilePnl reads crntDngnID, crntFloorNum and crntDoorNum, so those must be set
			// before this call.
			setTilePnl();
			showDngnUIs(true);
		}

		updateGrassNum();
		updateTurnNum();

		// Saves purchase data on every dungeon start.
		SingletonMonoBehaviour<SaveMgr>.Instance.saveIAPdata();

		resetFieldFlags();
		SingletonMonoBehaviour<ViewMgr>.Instance.clearLog();
		SingletonMonoBehaviour<ViewMgr>.Instance.updateItemInfo("");
		SingletonMonoBehaviour<AudioMgr>.Instance.playBGM(crntDngnID,false);
	}

	public void continueDngn()
	{
		// Keeps crntDngnID, crntFloorNum, crntDoorNum and turnNum as they are and only refreshes
		// name, boss floor and score bonus; setTilePnl then generates a new layout instead of
		// restoring tiles.
		if (dngnUnlockFlgs[crntDngnID] > 0) {
			SingletonMonoBehaviour<PlayerMgr>.Instance.continuePlayerStats();

			DngnDataRow tDngnDataRow = DngnData.Instance.GetRow("dngn" + crntDngnID);
			crntDngnName = tDngnDataRow._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
			bossfloorNum = tDngnDataRow._bossFloor;
			scoreBonus = tDngnDataRow._scoreBonus;

			setTilePnl();
			showDngnUIs(true);
		}

		updateGrassNum();
		updateTurnNum();
		SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
		SingletonMonoBehaviour<ViewMgr>.Instance.clearLog();
		SingletonMonoBehaviour<SaveMgr>.Instance.saveContinueData();
		SingletonMonoBehaviour<AudioMgr>.Instance.playBGM(crntDngnID,false);
	}


	public void nextTurn()
	{
		// tileAttrs[i].nextTurn() returns true when the tile needs handling this turn; only then
		// can an aggressive living enemy attack and have its wait timer reset, and the tile
		// redraw.
		for(int i = 0; i < tileAttrs.Count; i++) {
			if (tileAttrs[i].nextTurn() )//繁茂予定を処理する（ターン開始予定で繁茂するかどうかをここで決める）
            {
				if (tileAttrs[i].EnemyIsAlive && tileAttrs[i].EnemyIsAggressive) {
					enemyAttackPlayer(i);
					tileAttrs[i].getEnemy().resetWaitTime();
				}
				updateTileByID(i);
			}

		}

		// Tiles are processed first, so damage taken from enemies this turn is applied before the
		// player's own per-turn update.
		SingletonMonoBehaviour<PlayerMgr>.Instance.nextTurn();

		turnNum++;
		updateTurnNum();
	}

	/// <summary>
	/// Builds a new floor. updateCrntFloorData must come before getStage and the create* calls,
	/// because all of them read crntFloorData.
	/// </summary>
	public void setTilePnl()
	{
		tilePnl.initPnl();
		tileAttrs.Clear();

		updateCrntFloorData(crntDngnID, crntFloorNum);
		GroundType[] groundTypes = getStage();

		for (int i = 0; i < groundTypes.Length; i++) {
			TileAttr tTileAttr = new TileAttr();
			int tGrassID;
			// Weighted pick among three grass IDs; the last weight (0.5 against 10 and 10) makes
			// the third ID rare.
			tGrassID = GameMgr.tWeightedIndex(new List<float> { 10.0f, 10.0f, 0.5f }, 1);

			ItemAttr tItemAttr = null;
			EnemyAttr tEnemyAttr = null;

			//doorからくるやつはone more chanceのチャンスを減らす
			float tNoGrassRate = 1.0f - Mathf.Pow(0.87f,crntDoorNum);
			if (Random.value <= tNoGrassRate) {
				tGrassID = 0;
			}


			switch (groundTypes[i]) {
				case GroundType.water:
					break;
				case GroundType.ground:
					tItemAttr = createRandomItem();
					tEnemyAttr = createEnemy(EnemyType.Mob);
					break;
				case GroundType.stair:
					// On a boss floor the stair cell becomes plain ground holding the boss;
					// createPortal puts a portal there when the boss dies. On a mid-boss floor the
					// stair stays, and the mid-boss stands on it.
					if (crntFloorData.isBoss) {
						groundTypes[i] = GroundType.ground;
						tEnemyAttr = createEnemy(EnemyType.Boss);
					} else if (crntFloorData.isMidBoss) {
						tEnemyAttr = createEnemy(EnemyType.MidBoss);
					}
					// Stair, door and portal tiles always get grass ID 1, so they start hidden
					// under grass.
					tGrassID = 1;
					break;
				case GroundType.door:
					tItemAttr = createRandomItem();
					tEnemyAttr = createEnemy(EnemyType.Mob);
					tGrassID = 1;
					break;
				case GroundType.portal:
					tGrassID = 1;
					break;
				default:

					break;
			}

			// The tile's ground type is passed as its int enum value; water tiles get no item and
			// no enemy.
			tTileAttr.setTile((int)groundTypes[i], tItemAttr, tEnemyAttr, tGrassID);
			tileAttrs.Add(tTileAttr);
		}

		tilePnl.setPnl(tileAttrs);

		string tStr = string.Format("{0} {1}F", crntDngnName, crntFloorNum);
		// Side floors append a coloured "Side n" tag to the floor banner, e.g. "name 3F" then "-
		// Side2".
		if (crntDoorNum > 0) tStr += "<#2bd> - Side" + crntDoorNum;

		if (crntFloorData.isMidBoss) {
			SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Mid Boss Warning!!");
		}
		if (crntFloorData.isBoss) {
			SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Boss Warning!!");
		}
		SingletonMonoBehaviour<ViewMgr>.Instance.showFloorMsg(tStr, 0.8f);
	}



	/// <summary>
	/// Returns one GroundType per panel tile. Each tile is water with chance 6/49, otherwise
	/// ground; then one ground tile becomes the stair, and a second random ground tile may become a
	/// door.
	/// </summary>
	public GroundType[] getStage()
	{
		if (useSeed) {
			if (crntDoorNum == 0) {
				Random.seed = dngnSeed1;
			} else {
				Random.seed = dngnSeed2;
			}
		}

		GroundType[] tGroundTypes = new GroundType[tilePnl.tileBtns.Count];
		float tWaterRate = 6.0f / 49.0f;



		for (int i = 0; i < tGroundTypes.Length; i++) {
			if (Random.value <= tWaterRate)
				tGroundTypes[i] = GroundType.water;
			else
				tGroundTypes[i] = GroundType.ground;

			// Side floors (crntDoorNum > 0) force a water border, treating the grid as rows of 7:
			// the first row, indices 42 and up, and columns 0 and 6.
			if (crntDoorNum > 0) {
				if (i < 7) tGroundTypes[i] = GroundType.water;
				if (i >= 42) tGroundTypes[i] = GroundType.water;
				if (i % 7 == 0) tGroundTypes[i] = GroundType.water;
				if (i % 7 == 6) tGroundTypes[i] = GroundType.water;
			}
		}


		// Collects the indices of the remaining ground tiles; the stair and door are chosen only
		// from these.
		List<int> tGroundIndices = tGroundTypes
			.Select((gt, i) => new { GT = gt, Index = i })
			.Where(x => x.GT == GroundType.ground)
			.Select(x => x.Index).ToList();


		// Random.Range(int, int) excludes its upper bound, so the index is always valid; the list
		// must not be empty. The stair and door picks may land on the same tile.
		int tStairIndex = tGroundIndices[Random.Range(0, tGroundIndices.Count)];
		int tDoorIndex = tGroundIndices[Random.Range(0, tGroundIndices.Count)];

		tGroundTypes[tStairIndex] = GroundType.stair;

		//階段とドアの同時生成確率
		float tDoorCreateRate = Mathf.Pow(0.87f,crntDoorNum);
		if (crntDoorNum >= 4) tDoorCreateRate *= 0.5f;
		// A shared pick would overwrite the stair, so no door is made in that case.
		if (tStairIndex == tDoorIndex) tDoorCreateRate = 0;
		if (Random.value < tDoorCreateRate) {
			tGroundTypes[tDoorIndex] = GroundType.door;
		}

		//補正
		if (crntFloorData.IsBossOrMidBoss && tGroundTypes[tDoorIndex] == GroundType.door) {
			tGroundTypes[tDoorIndex] = GroundType.ground;
		}


		return tGroundTypes;
	}

	public void updateGrassNum()
	{
		// Rich-text sprite tag appended after the player's grass count.
		grassTMP.SetText(SingletonMonoBehaviour<PlayerMgr>.Instance.cGrassNum + "<sprite=73>");
	}

	public void updateTurnNum()
	{
		turnTMP.SetText(turnNum + "<sprite=5>");
	}

	/// <summary>
	/// Returns null when nothing drops. The default rate is 1/7. The cursed and unknown rolls
	/// happen before the drop roll, so a dropped item keeps the cursed result.
	/// </summary>
	public ItemAttr createRandomItem(float itemDropRate = 0.14285714285714285714285714285714f)
	{
		ItemAttr ia = new ItemAttr();

		//E-score 
		//英断は最強なので、ちょっと下げてます。 水が通れるようになったのは脅威。でも、逆に弱いかな。
		float tEquipRate = 0.75f;//装備 0.18214/10



		//一定確率でドロップしなかったらここで処理を止める
		if (Random.value < crntFloorData.cursedRate) {
			ia.IsCursed = true;
		}
		if (Random.value < crntFloorData.unknownRate) {
			ia.IsUnknown = true;
		}

		// Of the drops, 75% come from the floor's item list by rank and 25% are equipment from the
		// else branch.
		if (Random.value <= itemDropRate) {
			if (Random.value < tEquipRate) { //装備品がドロップ


				//クラスアイテムのドロップ
				int tItemRank = crntFloorData.getRandomItemIndex();
				ItemDataRow tItemDataRow = ItemData.Instance.GetRow(crntFloorData.itemIDs[tItemRank]);
				// Replaces the unknown roll made above with the per-run flag. tItemRank is passed
				// as the flag index.
				ia.IsUnknown = checkItemIsUnknown(tItemRank);

				// "cntn" rows become a CntnAttr with a random size between fxVal[0] and fxVal[1].
				// They get a second unknown roll, and the cursed and unknown flags are carried
				// over, because ia is replaced by the new object.
				if (tItemDataRow._itemType == "cntn") {
					CntnAttr tCntnAttr = new CntnAttr();
					tCntnAttr.setItemAttr(tItemDataRow, 1);
					tCntnAttr.setCntnSize(Random.Range(tCntnAttr.fxVal[0], tCntnAttr.fxVal[1]));

					if (Random.value < crntFloorData.unknownRate) {
						ia.IsUnknown = true;
					}

					tCntnAttr.IsCursed = ia.IsCursed;
					tCntnAttr.IsUnknown = ia.IsUnknown;
					ia = tCntnAttr;

				} else {
					ia.setItemAttr(tItemDataRow, 1);
				}
				


			} else { //装備のドロップ
				// Picks a random EqpType name. Weapons and shields get a numeric suffix below the
				// floor's limit, e.g. weaponID 3 gives Weapon0 to Weapon2; other types use the
				// bare enum name as the row key.
				string tEqpID = GameMgr.tGetRandomEnum<EqpType>().ToString();
				if (tEqpID == "Weapon") { tEqpID += Random.Range(0, crntFloorData.weaponID); }
				if (tEqpID == "Shield") { tEqpID += Random.Range(0, crntFloorData.shieldID); }
				EqpDataRow tEqpDataRow = EqpData.Instance.GetRow(tEqpID);

				ia.setEqp(tEqpDataRow);
				// With the row's _modRate, weapons get one Active-trigger mod and shields one
				// Passive-trigger mod, and every equipment type also gets one random ModType.
				if (Random.value <= tEqpDataRow._modRate) {
					if (tEqpID.StartsWith("Weapon")) { ia.addMod(tGetMod(ModTriggerType.Active)); }
					if (tEqpID.StartsWith("Shield")) { ia.addMod(tGetMod(ModTriggerType.Passive)); }
					ia.addMod(GameMgr.tGetRandomEnum<ModType>());
				}
			}
		} else {
			ia = null;
		}
		return ia;
	}


	/// <summary>
	/// Boss and MidBoss always spawn from the floor's IDs. Mobs spawn with a chance that grows with
	/// crntDoorNum, e.g. 0.25 + 0.05 * 3 = 0.40 after three doors, capped at 0.90 from 13 doors on.
	/// Returns null when no mob spawns.
	/// </summary>
	public EnemyAttr createEnemy(EnemyType enmType)
	{
		//E-score 
		//補正なし
		//0.2845 0.0431
		float tEnemyRate = Mathf.Clamp(0.25f+0.05f*crntDoorNum,0.25f,0.90f);//確率
		EnemyAttr tNewEnemyAttr = new EnemyAttr();
		EnemyDataRow tEnemyDataRow;

		if (enmType == EnemyType.Boss) {
			tEnemyDataRow = EnemyData.Instance.GetRow(crntFloorData.bossID);
			tNewEnemyAttr.setEnemy(tEnemyDataRow);
			tNewEnemyAttr.enmType = EnemyType.Boss;

		} else if (enmType == EnemyType.MidBoss) {
			tEnemyDataRow = EnemyData.Instance.GetRow(crntFloorData.midBossID);
			tNewEnemyAttr.setEnemy(tEnemyDataRow);
			tNewEnemyAttr.enmType = EnemyType.MidBoss;

		} else if (Random.value < tEnemyRate) {
			// Picks a mob by the floor's enemyRate weights, then on side floors may swap it for
			// the floor's elite.
			int tEnmWeightedIndex = GameMgr.tWeightedIndex(crntFloorData.enemyRate, 0);
			string tEnmID = crntFloorData.enemyList[tEnmWeightedIndex];
			//ドアから来たやつはelite
			if (crntDoorNum > 0) {
				// Elite chance is 0.1 per door taken, clamped to 0.1 to 0.9; one door gives 10%,
				// nine or more give 90%.
				float tEliteRate = Mathf.Clamp(crntDoorNum * 0.1f,0.1f,0.9f);
				if (Random.value <= tEliteRate) {
					tEnmID = crntFloorData.eliteID;
					tNewEnemyAttr.enmType = EnemyType.Elite;
				}
			}
			tEnemyDataRow = EnemyData.Instance.GetRow(tEnmID);
			tNewEnemyAttr.setEnemy(tEnemyDataRow);

		} else {
			tNewEnemyAttr = null;
		}

		return tNewEnemyAttr;
	}


	public void updateCrntFloorData(int dngnID, int floor)
	{
		string str;

		// Label shows the floor and, on side floors, the door count, e.g. "3F - 2".
		str = floor + "F";
		if (crntDoorNum > 0) str += " - " + crntDoorNum;

		floorTMP.SetText(str);


		//floorAttrの生成&更新
		FloorAttr tFloorAttr = new FloorAttr();
		// Cursed and unknown rates come from the dungeon row; the rest comes from that dungeon's
		// own per-floor table, whose rows are keyed "f" + floor.
		var dngnData = DngnData.Instance.GetRow("dngn" + dngnID);
		tFloorAttr.cursedRate = dngnData._cursedRate;
		tFloorAttr.unknownRate = dngnData._unknownRate;


		// Each case differs only in the table type. An ID outside 0 to 5 leaves only the two rates
		// set.
		switch (dngnID) {
			case 0:
				var dngn0Data = DngnData0.Instance.GetRow("f" + floor);
				tFloorAttr.setFloorAttr(dngn0Data._floor, dngn0Data._enmList, dngn0Data._rate, dngn0Data._weaponID, dngn0Data._shieldID, dngn0Data._itemRank, dngn0Data._eliteEnm);

				// A boss entry takes precedence, so a row with both boss and mid-boss names yields
				// only a boss floor.
				if (dngn0Data._boss != string.Empty)
					tFloorAttr.setBoss(dngn0Data._boss);
				else if (dngn0Data._midBoss != string.Empty)
					tFloorAttr.setMidBoss(dngn0Data._midBoss);

				break;

			case 1:
				var dngn1Data = DngnData1.Instance.GetRow("f" + floor);
				tFloorAttr.setFloorAttr(dngn1Data._floor, dngn1Data._enmList, dngn1Data._rate, dngn1Data._weaponID, dngn1Data._shieldID, dngn1Data._itemRank, dngn1Data._eliteEnm);

				if (dngn1Data._boss != string.Empty)
					tFloorAttr.setBoss(dngn1Data._boss);
				else if (dngn1Data._midBoss != string.Empty)
					tFloorAttr.setMidBoss(dngn1Data._midBoss);

				break;

			case 2:
				var dngn2Data = DngnData2.Instance.GetRow("f" + floor);
				tFloorAttr.setFloorAttr(dngn2Data._floor, dngn2Data._enmList, dngn2Data._rate, dngn2Data._weaponID, dngn2Data._shieldID, dngn2Data._itemRank, dngn2Data._eliteEnm);

				if (dngn2Data._boss != string.Empty)
					tFloorAttr.setBoss(dngn2Data._boss);
				else if (dngn2Data._midBoss != string.Empty)
					tFloorAttr.setMidBoss(dngn2Data._midBoss);

				break;

			case 3:
				var dngn3Data = DngnData3.Instance.GetRow("f" + floor);
				tFloorAttr.setFloorAttr(dngn3Data._floor, dngn3Data._enmList, dngn3Data._rate, dngn3Data._weaponID, dngn3Data._shieldID, dngn3Data._itemRank, dngn3Data._eliteEnm);

				if (dngn3Data._boss != string.Empty)
					tFloorAttr.setBoss(dngn3Data._boss);
				else if (dngn3Data._midBoss != string.Empty)
					tFloorAttr.setMidBoss(dngn3Data._midBoss);

				break;

			case 4:
				var dngn4Data = DngnData4.Instance.GetRow("f" + floor);
				tFloorAttr.setFloorAttr(dngn4Data._floor, dngn4Data._enmList, dngn4Data._rate, dngn4Data._weaponID, dngn4Data._shieldID, dngn4Data._itemRank, dngn4Data._eliteEnm);
			
				if (dngn4Data._boss != string.Empty)
					tFloorAttr.setBoss(dngn4Data._boss);
				else if (dngn4Data._midBoss != string.Empty)
					tFloorAttr.setMidBoss(dngn4Data._midBoss);

				break;

			case 5:
				var dngn5Data = DngnData5.Instance.GetRow("f" + floor);
				tFloorAttr.setFloorAttr(dngn5Data._floor, dngn5Data._enmList, dngn5Data._rate, dngn5Data._weaponID, dngn5Data._shieldID, dngn5Data._itemRank, dngn5Data._eliteEnm);
	
				if (dngn5Data._boss != string.Empty)
					tFloorAttr.setBoss(dngn5Data._boss);
				else if (dngn5Data._midBoss != string.Empty)
					tFloorAttr.setMidBoss(dngn5Data._midBoss);

				break;

		}
		crntFloorData = tFloorAttr;
	}


	//
	//敵の処理
	//
	//繁茂とかは敵が生きていないといけない。くさの更新は死んでもするけど、その時には繁茂とかは停止しているように。
	//
	public void enemyAttackPlayer(int tileID)
	{
		// Subscribers are notified before the attack resolves, even if the attack then misses or a
		// skill fires instead.
		isAttackedSbj.OnNext(Unit.Default);

		EnemyAttr tEnemyAttr = tileAttrs[tileID].getEnemy();

		//E-score 0.89%
		//補正なし  
		float enmAtkRate = 0.75f;
		// A plain attack happens 75% of the time, and always when the enemy has no battle skill;
		// otherwise the enemy's btlSkl fires.
		if (Random.value < enmAtkRate || tEnemyAttr.btlSkl == EnemySkl.None) {
			AtkAttr aa = new AtkAttr();
			aa.setDmg(tEnemyAttr.getAtk());

			aa = SingletonMonoBehaviour<PlayerMgr>.Instance.giveDmgToPlayer(aa);
			if (aa.wasMissed) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showLog("<#f40>回避了攻击</color>");
			} else {
				SingletonMonoBehaviour<ViewMgr>.Instance.showLog(string.Format("<#f40>{0}对你造成{1}点伤害</color>", tEnemyAttr.enemyName, aa.dmg));
			}
		} else {
			//攻撃スキルの発動
			SingletonMonoBehaviour<ViewMgr>.Instance.showLog(string.Format("<#f40>{0}的{1}</color>", tEnemyAttr.enemyName, tEnemyAttr.btlSkl));

			switch (tEnemyAttr.btlSkl) {
				case EnemySkl.curseItem:
					//E-score 
					//補正なし
					float tCurseRate = 0.25f;//ほぼ使われない装備品、効果のないスキルあり
					// 25% of curse attempts succeed, and then only if getRandomItemInInv returns
					// an item.
					if (Random.value < tCurseRate) {
						ItemAttr tItemAttr = SingletonMonoBehaviour<PlayerMgr>.Instance.getRandomItemInInv();
						if (tItemAttr != null) {
							tItemAttr.IsCursed = true;
							SingletonMonoBehaviour<ViewMgr>.Instance.showLog(string.Format("<#f4f>{0}被诅咒了!</color>", tItemAttr.getItemName()));
						}else {
							SingletonMonoBehaviour<ViewMgr>.Instance.showLog("未持有会被诅咒的道具");
						}
					} else {
						SingletonMonoBehaviour<ViewMgr>.Instance.showLog("什么都没有被诅咒");
					}
					SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
					break;

				case EnemySkl.rustEqp:
					//E-score 0.89%
					//補正なし  
					float tRustRate = 0.75f;
					if (Random.value < tRustRate) {
						ItemAttr tItemAttr = SingletonMonoBehaviour<PlayerMgr>.Instance.getRandomCrntEqp();

						if (tItemAttr != null) {
							// An anti-rust mod protects only equipment of its own type; otherwise
							// forgeNum drops by one.
							if (tItemAttr.eqpType == EqpType.Weapon && tItemAttr.hasMod(ModType.AntiRustW)) {
								SingletonMonoBehaviour<ViewMgr>.Instance.showLog("防锈效果使得武器免于生锈");
							} else if (tItemAttr.eqpType == EqpType.Shield && tItemAttr.hasMod(ModType.AntiRustS)) {
								SingletonMonoBehaviour<ViewMgr>.Instance.showLog("防锈效果使得防具免于生锈");
							} else {
								tItemAttr.forgeNum--;
								SingletonMonoBehaviour<ViewMgr>.Instance.showLog(string.Format("<#f4f>{0}生锈了!</color>", tItemAttr.getItemName()));
							}
						} else {
							SingletonMonoBehaviour<ViewMgr>.Instance.showLog("什么都没有生锈");
						}
					} else {
						SingletonMonoBehaviour<ViewMgr>.Instance.showLog("什么都没有生锈");
					}
					SingletonMonoBehaviour<PlayerMgr>.Instance.updateInvBtns();
					break;


				default: //enemySkl.null
					break;
			}
		}

		tilePnl.animEnemyOnTileByID(tileID);
	}



	//レア度(確率)がきごの3種
	public void scanField(int scanLv)
	{

		// Levels stack: 1 reveals items, 2 adds enemies, 3 adds stairs and doors. Any other value
		// changes no flag but still redraws every tile.
		switch (scanLv) {
			case 3:
				StairIsVisible = true;
				DoorIsVisible = true;
				EnemyIsVisible = true;
				ItemIsVisible = true;
				break;
			case 2:
				EnemyIsVisible = true;
				ItemIsVisible = true;
				break;
			case 1:
				ItemIsVisible = true;
				break;
			default:

				break;
		}

		tilePnl.updateAllTiles(tileAttrs);
	}

	public void resetFieldFlags()
	{
		ItemIsVisible = false;
		EnemyIsVisible = false;
		StairIsVisible = false;
		DoorIsVisible = false;
	}



	public AtkAttr giveDmgToEnemy(int tileID, AtkAttr aa)
	{
		// The tile resolves the hit and the tile is redrawn before the popup, so the popup shows
		// the final outcome.
		AtkAttr tAtkAttr = tileAttrs[tileID].giveDmgToEnemy(aa);

		updateTileByID(tileID);

		// Popup priority is effective, then critical, then plain damage; a miss and an empty tile
		// each get their own text.
		if (tAtkAttr.wasHit) {
			if (tAtkAttr.wasEffective) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnDngnTile(tileID, string.Format("<#f80>Effective x{0}\n{1}", tAtkAttr.effectiveRate.ToString("N1"), tAtkAttr.dmg));
			} else if (tAtkAttr.isCritical) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnDngnTile(tileID, string.Format("<#f80>Critical x{0}\n{1}", tAtkAttr.criDmgRate.ToString("N1"), tAtkAttr.dmg));
			} else {
				SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnDngnTile(tileID, tAtkAttr.dmg.ToString());
			}
			SingletonMonoBehaviour<AudioMgr>.Instance.requestSfx(SfxType.Attack);
		} else if (tAtkAttr.wasMissed) {
			SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnDngnTile(tileID, "Miss");
		} else if (tAtkAttr.hasNoEnemy) {
			SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnDngnTile(tileID, "<alpha=#44>刷啦");
		}

		return tAtkAttr;
	}

	public void playerDied()
	{
		// Death fires OnAttacked, as an enemy hit does; giving up does not.
		isAttackedSbj.OnNext(Unit.Default);

		resetFieldFlags();
		SingletonMonoBehaviour<ViewMgr>.Instance.clearLogQueue();
		SingletonMonoBehaviour<ViewMgr>.Instance.showLog("力竭倒地", true);
		SingletonMonoBehaviour<ViewMgr>.Instance.showResultPnl();
	}
	public void playerGiveUp()
	{
		resetFieldFlags();
		SingletonMonoBehaviour<ViewMgr>.Instance.clearLogQueue();
		SingletonMonoBehaviour<ViewMgr>.Instance.showLog("放弃冒险并返回", true);
		SingletonMonoBehaviour<ViewMgr>.Instance.showResultPnl();
	}



	public void backToMainMenu()
	{
		showDngnUIs(false);
		tilePnl.initPnl();
		SingletonMonoBehaviour<PlayerMgr>.Instance.initInv();
		crntDngnID = 1;
		crntFloorNum = 1;
		crntFloorData = null;
		// Resets the dungeon and floor to 1 and the turn count to 0; the interstitial ad plays
		// only for players without a purchase.
		crntDoorNum = 1;
		turnNum=0;

		SingletonMonoBehaviour<ViewMgr>.Instance.setMainMenu();
		SingletonMonoBehaviour<ViewMgr>.Instance.showMainMenu(true);

		if (!SingletonMonoBehaviour<IAPMgr>.Instance.hasPurchased) {
			SingletonMonoBehaviour<AdMgr>.Instance.showAdmobInterstitial();
		}
	}


	public bool dngnIsUnlocked(int dngnID)
	{
		// Out-of-range IDs are logged and reported as locked instead of throwing.
		if (dngnID < 0 || dngnUnlockFlgs.Length <= dngnID) {
			Debug.Log("wrong index:" + dngnID);
			return false;
		}
		return dngnUnlockFlgs[dngnID] > 0;
	}

	//道具名に関するゴニョゴニョはここで行う
	public bool checkItemIsUnknown(int uidNum)
	{
		// Indexes by item row; a bad index is logged and treated as known.
		if (uidNum < 0 || isUnknownItem.Count <= uidNum) {
			Debug.Log("wrong uidNum:" + uidNum);
			return false;
		}
		return isUnknownItem[uidNum];
	}
	public void identifyItem(int uidNum)
	{
		if (uidNum < 0 || isUnknownItem.Count <= uidNum) {
			Debug.Log("wrong uidNum:" + uidNum);
			return;
		}
		isUnknownItem[uidNum] = false;
	}
	public string getUnknonwItemName(int uidNum)
	{
		// The bounds check uses isUnknownItem's length, while the name comes from unknownName at
		// the same index.
		if (uidNum < 0 || isUnknownItem.Count <= uidNum) {
			Debug.Log("wrong uidNum:" + uidNum);
			return string.Empty;
		}
		return unknownName[uidNum];
	}




	public void updateTileByID(int tileID)
	{
		tilePnl.updateTileByID(tileID, tileAttrs[tileID]);
	}

	//草を刈る
	public void cutGrassByPlayer(int tileID, bool doEnemySkl = false)
	{
		// Only a tile with grass starts a chain cut. Five or more connected tiles trigger the
		// combo message, e.g. a 5-tile patch shows "5".
		if (tileAttrs[tileID].grs > 0) {
			var tNum = cutConnectedGrass(tileID);

			if (tNum > 4) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showComboMsg(tNum, 0.4f);
			}
		}

	}

	/// <summary>
	/// Clears one tile's grass. count decides whether it adds to the player's grass total; enemy
	/// cut skills pass false. The tile redraws even when there was no grass.
	/// </summary>
	public void cutGrass(int tileID, bool count)
	{
		if (tileAttrs[tileID].grs > 0) {
			tileAttrs[tileID].grs = 0;
			if (count) { SingletonMonoBehaviour<PlayerMgr>.Instance.addGrassNum(1); }
			SingletonMonoBehaviour<ViewMgr>.Instance.showGrassFxOnDngnTile(tileID);
		}
		updateTileByID(tileID);
	}


	/// <summary>
	/// Flood fill: clears this tile, credits one grass, then recurses into each of the four
	/// neighbours holding the same grass ID. Because a tile is zeroed before its neighbours are
	/// checked, it cannot match again, so each tile counts once; a straight row of three gives 3.
	/// </summary>
	public int cutConnectedGrass(int tileID)
	{
		//各方向をチェック。同じ草があれば切る。
		//再起する。

		//切った数
		int tNum = 1;

		int tGrassID = tileAttrs[tileID].grs;
		tileAttrs[tileID].grs = 0;

		SingletonMonoBehaviour<PlayerMgr>.Instance.addGrassNum(1);
		SingletonMonoBehaviour<ViewMgr>.Instance.showGrassFxOnDngnTile(tileID);
		updateTileByID(tileID);

		for (int i = 0; i < 4; i++) {
			int tConnectedID = checkConnectedGrass(tileID, tGrassID, i);
			if (tConnectedID >= 0) {
				tNum += cutConnectedGrass(tConnectedID);
			}
		}
		return tNum;
	}

	//crntGrassIDと同じ種のくさがあれば、そのTileIDを返す。
	int checkConnectedGrass(int tileID, int grassID, int dirType)
	{
		// checkTileDir runs first, so getTileID never returns an index off the grid or one that
		// wraps to the next row.
		if (checkTileDir(tileID, dirType)) {//場所が途中で切れないかどうか
			int tConnectedID = getTileID(tileID, dirType);
			if (tileAttrs[tConnectedID].grs == grassID) {
				return tConnectedID;
			}
		}
		return -1;
	}

	public void plantGrass(int tileID, int grassID = 1)
	{
		tileAttrs[tileID].grs = grassID;
		updateTileByID(tileID);
	}

	/// <summary>
	/// OnVisible uses the enemy's start skill and OnDeath its end skill. Plant and cut act on the
	/// four orthogonal neighbours, not on the enemy's own tile.
	/// </summary>
	public void useEnemySkl(int tileID, SklTrigger trg)
	{
		//時限繁茂は発動しませんから、処理しないでよし。

		EnemySkl skl = EnemySkl.None;
		switch (trg) {
			case SklTrigger.OnVisible:
				skl = tileAttrs[tileID].getEnemy().startSkl;
				break;

			case SklTrigger.OnDeath:
				skl = tileAttrs[tileID].getEnemy().endSkl;
				break;

			default:
				break;
		}

		switch (skl) {
			case EnemySkl.plantGrass:
				var plantList = getTileIDListByRange(tileID, true, true, false, false);//浅い十字
				for (int i = 0; i < plantList.Count; i++) {
					plantGrass(plantList[i]);
				}
				break;

			case EnemySkl.cutGrass:
				var cutList = getTileIDListByRange(tileID, true, true, false, false);//浅い十字
				for (int i = 0; i < cutList.Count; i++) {
					cutGrass(cutList[i], false);
				}
				break;

			default://Null / hideGrass / otherSkl
				break;
		}
	}

	public void createStairs(int tileID)
	{
		//階段に変更。中身は消す
		tileAttrs[tileID].setTile((int)GroundType.stair, null, null, 0);
		updateTileByID(tileID);
	}

	public void createPortal(int tileID)
	{
		//特別な階段に変更。中身は消す
		tileAttrs[tileID].setTile((int)GroundType.portal, null, null, 0);
		updateTileByID(tileID);
	}


	/// <summary>
	/// Handles a tap in priority order: grass, then a living enemy, then an item, then stair, door
	/// or portal. Only one action happens per tap.
	/// </summary>
	public void tileClicked(int tileID)
	{
		string tLogStr = string.Empty;
		bool autoNext = true;

		if (tileAttrs[tileID].HasGrass) {
			cutGrassByPlayer(tileID, true);


		} else if (tileAttrs[tileID].EnemyIsAlive) {
			EnemyAttr tEnemy = tileAttrs[tileID].getEnemy();

			AtkAttr tPlayerAtkAa = new AtkAttr();
			tPlayerAtkAa.setDmg(SingletonMonoBehaviour<PlayerMgr>.Instance.getPlayerAtk());
			tPlayerAtkAa.setMod(SingletonMonoBehaviour<PlayerMgr>.Instance.getPlayerActiveMod());
			tPlayerAtkAa.setRates(
					PlayerMgr.Instance.getPlayerHitRate(),
					PlayerMgr.Instance.getPlayerCriRate(),
					PlayerMgr.Instance.getPlayerCriDmgRate()
				);
			// The main target gets its own Clone() of the attack, so tPlayerAtkAa keeps its values
			// for the range targets below.
			AtkAttr tGiveDmgAa = giveDmgToEnemy(tileID, tPlayerAtkAa.Clone());

			if (tGiveDmgAa.wasHit) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showLog(string.Format("对{0}造成{1}点伤害", tEnemy.enemyName, tGiveDmgAa.dmg));
			} else if (tGiveDmgAa.wasMissed) {
				SingletonMonoBehaviour<ViewMgr>.Instance.showLog(string.Format("攻击未命中"));
				SingletonMonoBehaviour<AudioMgr>.Instance.requestSfx(SfxType.Miss);
			}


			// A surviving target strikes back at once and its wait timer is reset to 1; a killed
			// one goes through enemyDied first, which may run its death skill.
			if (!tileAttrs[tileID].EnemyIsAlive) {
				enemyDied(tileID);
			} else {
				enemyAttackPlayer(tileID);
				tileAttrs[tileID].getEnemy().resetWaitTime(1);
			}


			//↑メインの攻撃 / ↓ 範囲攻撃 
			if (tPlayerAtkAa.HasRange) {
				// Range targets exclude the center tile. Grass hit by the splash is cut and
				// counted, and an enemy counts as killed only if this splash hit it.
				var tList = getTileIDListByRange(tileID, tPlayerAtkAa.vRange, tPlayerAtkAa.hRange, tPlayerAtkAa.xRange, false);
				for (int i = 0; i < tList.Count; i++) {
					AtkAttr t = giveDmgToEnemy(tList[i], tPlayerAtkAa.Clone());
					if (t.wasGrass) { SingletonMonoBehaviour<DngnMgr>.Instance.cutGrass(tList[i], true); }
					if (t.wasHit && !tileAttrs[tList[i]].EnemyIsAlive) {
						enemyDied(tList[i]);
					}
				}
			}

		} else if (tileAttrs[tileID].HasObj) {
			ItemAttr tItemAttr = tileAttrs[tileID].getObj();

			bool tResult = SingletonMonoBehaviour<PlayerMgr>.Instance.addItemToInv(tItemAttr);
			if (tResult) {
				SingletonMonoBehaviour<ViewMgr>.Instance.updateItemInfo (tItemAttr.getItemInfoStr());

				tileAttrs[tileID].removeObj();
				SingletonMonoBehaviour<ViewMgr>.Instance.showLog(tItemAttr.getItemName() + "拾取获得");
				SingletonMonoBehaviour<AudioMgr>.Instance.requestSfx(SfxType.Pickup);
			} else {
				SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("Full Inventory");
				SingletonMonoBehaviour<AudioMgr>.Instance.requestSfx(SfxType.Cancel);
				// A full inventory leaves the item on the tile and does not use up a turn.
				autoNext = false;
			}

		} else { //階段 / eventとか


			// Stairs, doors and portals never advance the turn.
			autoNext = false;
			if (tileAttrs[tileID].HasStair) {
				// A stair moves to the next main floor, so the door count returns to 0; a door
				// keeps the floor number and raises the door count, which makes side floors
				// harder.
				crntFloorNum++;
				crntDoorNum = 0;
				resetFieldFlags();
				setTilePnl();

				SingletonMonoBehaviour<SaveMgr>.Instance.saveContinueData();
			} else if (tileAttrs[tileID].HasDoor) {
				crntDoorNum++;
				resetFieldFlags();
				setTilePnl();
				SingletonMonoBehaviour<SaveMgr>.Instance.saveContinueData();
			} else if (tileAttrs[tileID].HasPortal) {
				// A portal unlocks the next dungeon and opens the result panel.
				unlockNextDngn();
				SingletonMonoBehaviour<ViewMgr>.Instance.showResultPnl();
			}
		}

		if (autoNext) {
			nextTurn();
		}
		// Runs after a floor change too, redrawing the same index on the new floor.
		updateTileByID(tileID);
	}

	/// <summary>
	/// Returns false only when the tile already holds an object. A non-cursed cast item is used in
	/// place, and any other item is thrown at grass or an enemy, or set on an empty tile. A turn
	/// passes in every case.
	/// </summary>
	public bool itemDropped(ItemAttr ia, int tileID)
	{
		//地面には落とさず、せめて消す (Miss)
		bool hasDropped = true;

		//よく考えたら草を攻撃に使うのおかしい。 若干ズルになるかも。 もし、攻撃するなら、タップで吸ってから置こう。
		if (ia.itemType == ItemType.cast && !ia.IsCursed) {
			//設置型
			bool tWasUsed = itemUsed(ia, tileID);
			// Returns early, so the cast branch skips the shared nextTurn and redraw below.
			nextTurn();
			return tWasUsed;
		} else {
			//アイテムを置く
			if (tileAttrs[tileID].HasGrass) {
				//草に使用(投げる)
				itemUsed(ia, tileID);
			} else if (tileAttrs[tileID].EnemyIsAlive) {
				//敵に使用(投げる)
				itemUsed(ia, tileID);
			} else if (tileAttrs[tileID].HasObj) {
				//すでに何かあるので置けない
				hasDropped = false;
			} else
			 {
				tileAttrs[tileID].setObj(ia);
			}
		}

		nextTurn();
		updateTileByID(tileID);
		return hasDropped;
	}


	/// <summary>
	/// Always returns true.
	/// </summary>
	public bool itemUsed(ItemAttr ia, int tileID)
	{

		//投げで置くスキル系(ボム/草)
		AtkAttr tPlayerAttackAa = new AtkAttr();

		if (ia.itemType == ItemType.cast && !ia.IsCursed) {

			switch (ia.fxType[0]) {

				// A bomb hits the center and the four orthogonal neighbours for fxVal[0] damage.
				// Enemies killed by the blast die without their death skill.
				case ItemFx.Bomb://交互ダメージ

					tPlayerAttackAa.setDmg(ia.fxVal[0], true);
					var tList = getTileIDListByRange(tileID, true, true, false, true);//全部
					for (int i = 0; i < tList.Count; i++) {
						AtkAttr t = giveDmgToEnemy(tList[i], tPlayerAttackAa.Clone());

						if (t.wasGrass) { SingletonMonoBehaviour<DngnMgr>.Instance.cutGrass(tList[i], true); }
						if (!tileAttrs[tList[i]].EnemyIsAlive) {
							enemyDied(tList[i], false);
						}
					}

					break;


				case ItemFx.Weed://足元に回復薬

					// fxVal[0] is used directly as the grass ID to plant on the target tile.
					plantGrass(tileID, ia.fxVal[0]);
					break;
			}

		} else {
			// Non-cast or cursed items act as thrown objects: they cut and count grass, or hit a
			// living enemy for the item's ranged attack.
			if (tileAttrs[tileID].HasGrass) {
				//草に投擲
				cutGrass(tileID, true);
			} else if (tileAttrs[tileID].EnemyIsAlive) {
				//敵に投擲

				tPlayerAttackAa.setDmg(ia.getRangedAtk(), true);
				AtkAttr t = giveDmgToEnemy(tileID, tPlayerAttackAa);
				if (t.wasGrass) { SingletonMonoBehaviour<DngnMgr>.Instance.cutGrass(tileID, true); }

				if (!tileAttrs[tileID].EnemyIsAlive) {
					enemyDied(tileID, false);
				}
			}
		}

		return true;
	}

	public void enemyDied(int tileID, bool useSkl = true)
	{
		// Without an enemy the method returns, so callers may call it on any tile.
		EnemyAttr tEnemyAttr = tileAttrs[tileID].getEnemy();
		if (tEnemyAttr==null) {
			return;
		}

		SingletonMonoBehaviour<ViewMgr>.Instance.showLog(string.Format("打败了{0}", tEnemyAttr.enemyName));
		// The death skill runs before the tile is replaced, since useEnemySkl reads the enemy from
		// the tile.
		if (useSkl) {useEnemySkl(tileID, SklTrigger.OnDeath); }
		SingletonMonoBehaviour<PlayerMgr>.Instance.addExp(tEnemyAttr.exp);
		SingletonMonoBehaviour<ViewMgr>.Instance.showLog(string.Format("获得{0}点经验值", tEnemyAttr.exp));

		// A boss leaves a portal and a mid-boss leaves a stair; both replace the tile, so items on
		// it are lost.
		if (tileAttrs[tileID].EnemyIsBoss) {
			createPortal(tileID);
			bossTotal++;
		} else if (tileAttrs[tileID].EnemyIsMidBoss) {
			createStairs(tileID);
			eliteTotal++;
		} else if (tileAttrs[tileID].EnemyIsElite) {
			eliteTotal++;
		} else {
			enemyTotal++;
		}

		// Runs after createPortal or createStairs, which have already set the enemy to null.
		tileAttrs[tileID].removeEnemy();
	}

	//ダンジョンを解放する
	public void unlockNextDngn()
	{
		// There are six dungeons (indices 0 to 5), so finishing dungeon 5 unlocks nothing.
		int nextDngnIndex = crntDngnID + 1;
		if (nextDngnIndex >= 6) {
			return;
		}

		var nextDngnRow = DngnData.Instance.GetRow("dngn" + (nextDngnIndex));

		SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(nextDngnRow._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()] + "解锁了");
		dngnUnlockFlgs[nextDngnIndex] = 1;


	}

	/// <summary>ターゲットの配置のリストを取得する</summary>
	public List<int> getTileIDListByRange(int tileID, bool v = false, bool h = false, bool x = false, bool withCenter =true)
	{
		// Order of results: center if requested, then up, down, right, left, then the four
		// diagonals. Edge tiles simply get fewer entries, e.g. with clm 7, tile 0 plus cross
		// yields 0, 7 and 1.
		List<int> tList = new List<int>();

		if (withCenter)
			tList.Add(tileID);

		if (v) {
			if (hasUp(tileID)) {
				tList.Add(tileID - clm);
			}
			if (hasDown(tileID)) {
				tList.Add(tileID + clm);
			}
		}
		if (h) {
			if (hasRight(tileID)) {
				tList.Add(tileID + 1);
			}
			if (hasLeft(tileID)) {
				tList.Add(tileID - 1);
			}
		}
		if (x) {
			if (hasLeft(tileID) && hasUp(tileID)) {
				tList.Add(tileID - clm - 1);
			}
			if (hasRight(tileID) && hasUp(tileID)) {
				tList.Add(tileID - clm + 1);
			}
			if (hasLeft(tileID) && hasDown(tileID)) {
				tList.Add(tileID + clm - 1);
			}
			if (hasRight(tileID) && hasDown(tileID)) {
				tList.Add(tileID + clm + 1);
			}
		}
		return tList;
	}

	//アイテム生成
	public ModType tGetMod(ModTriggerType trg)
	{
		//required id[]を取得する
		var tIDs = ModData.Instance.Rows.Where(x => x._modType == trg.ToString()).Select(x => x._modUID).ToList();

		//ランダム取得
		string tUID = tIDs[Random.Range(0, tIDs.Count)];


		//対象アイテムの取得
		return GameMgr.tStrToEnum<ModType>(tUID);
	}




	//DirType: up 0 right 1 down 2 left 3
	bool hasUp(int tileID)
	{
		return checkTileDir(tileID, 0);
	}
	bool hasRight(int tileID)
	{
		return checkTileDir(tileID, 1);
	}
	bool hasDown(int tileID)
	{
		return checkTileDir(tileID, 2);
	}
	bool hasLeft(int tileID)
	{
		return checkTileDir(tileID, 3);
	}
	bool checkTileDir(int tileID, int dirType)
	{
		bool flg = false;

		// Directions: 0 up, 1 right, 2 down, 3 left. With clm 7, tile 13 is in column 6, so it has
		// no right neighbour; tile 45 + 7 = 52 is off a 49-tile grid, so it has no down neighbour.
		switch (dirType) {
			case 0:
				flg = (tileID - clm) >= 0;
				break;
			case 1:
				flg = tileID % clm < (clm - 1);
				break;
			case 2:
				flg = tileID + clm < tileAttrs.Count;
				break;
			case 3:
				flg = tileID % clm > 0;
				break;
			default:
				break;
		}

		return flg;
	}
	int getTileID(int tileID, int dirType)
	{
		// Does no bounds check, so it returns -1 for an unknown direction; callers check
		// checkTileDir first.
		int tileID2 = -1;

		switch (dirType) {
			case 0:
				tileID2 = tileID - clm;
				break;
			case 1:
				tileID2 = tileID + 1;
				break;
			case 2:
				tileID2 = tileID + clm;
				break;
			case 3:
				tileID2 = tileID - 1;
				break;
			default:
				break;
		}

		return tileID2;
	}

	//上にタイルがあるか。あれば置けない
	public bool upHasGround(int tileID)
	{

		// Returns true only when a tile exists above and that tile is ground; the top row always
		// returns false.
		if (hasUp(tileID)) {
			if (!tileAttrs[tileID - clm].HasGround) {
				return false;
			}
		} else {
			return false;
		}
		return true;
	}

}
