// The rules jobs 17-28 rest on: item use, equipment, inventory and container slots, the
// merge/identify/dispel books, throws and casts, the result's video reward, purchases and saving.
using System;
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class RuleItemUseTests : JobItemsTest
{
    [Fact]
    public void RuleEachEffectActsAtFaceValueAndForgingNeedsTheGear()
    {
        Run();
        Player.chp = 10;
        Player.cHunger = 10;
        // herb1 takes hp from 10 to 26 and hunger from 10 to 13, so it gives 16 hp and 3 hunger.
        Player.useItem(Item("herb1"));
        Assert.Equal((26, 13), (Player.chp, Player.cHunger));
        // From 26 and 13, food0 and drink3 together end at 16 hp and 28 hunger, a net loss of 10
        // hp and a gain of 15 hunger.
        Player.useItem(Item("food0"));
        Player.useItem(Item("drink3"));
        Assert.Equal((16, 28), (Player.chp, Player.cHunger));
        // The board has an item on tile 0, an enemy on tile 1 and a stair on tile 2, and lens0
        // marks only the item tile with "I".
        Lay(0, grs: 1, obj: Item("food0", false));
        Lay(1, grs: 1, enm: Enemy("enemy0"));
        Lay(2, (int)GroundType.stair, 1);
        Player.useItem(Item("lens0"));
        Assert.Contains("URTMP=\"I\"", Look("Tile0"));
        Assert.DoesNotContain("URTMP", Look("Tile1"));
        // lens2 marks the enemy with "E" and the stair with "S".
        Player.useItem(Item("lens2"));
        Assert.Contains("\"E\"", Look("Tile1"));
        Assert.Contains("\"S\"", Look("Tile2"));
        ItemAttr attack = Item("book0"), defence = Item("book3");
        // With no weapon or shield on, the attack book is not used up and stays in the list.
        Player.useItem(attack);
        Assert.Contains(attack, Player.itemList);
        ItemAttr sword = Eqp("Weapon1"), shield = Eqp("Shield1");
        Player.eqpItem(sword);
        Player.eqpItem(shield);
        // Once the sword and shield are worn, one attack book and one defence book leave them at
        // +1 and +2, and the attack book is gone.
        Player.useItem(attack);
        Player.useItem(defence);
        Assert.Equal((1, 2), (sword.forgeNum, shield.forgeNum));
        Assert.DoesNotContain(attack, Player.itemList);
    }

    [Fact]
    public void RuleAWeedTakesTheHerosOwnWeedEffect()
    {
        Run();
        Player.cHunger = 10;
        // With the starting hero, weed0 only raises hunger, from 10 to 13.
        Player.useItem(Item("weed0"));
        Assert.Equal(13, Player.cHunger);
        // After switching to hero 2, the same weed heals instead: hp 5 becomes 25, a gain of 20.
        Player.setCrntCharID(2);
        Player.chp = 5;
        Player.useItem(Item("weed0"));
        Assert.Equal(25, Player.chp);
    }

    [Fact]
    public void RuleACursedItemIsRefusedAndAStackLeavesItsSlotOnlyWhenUsedUp()
    {
        Run();
        Player.chp = 10;
        ItemAttr herb = Item("herb0");
        herb.IsCursed = true;
        // The cursed herb is refused, so hp stays at 10 and the curse alert shows.
        Player.useItem(herb);
        Cmd.Frames(0.5f);
        Assert.Equal(10, Player.chp);
        Assert.Contains("AlartMsg: \"因受到诅咒，无法使用\"", Look());
        herb.IsCursed = false;
        herb.itemQty = 2;
        // herb0 heals 8 (10 to 18). With two in the stack, one is left and the stack keeps slot 0,
        // still drawn in InvBtn0.
        Player.useItem(herb);
        Assert.Equal((18, 1, 0), (Player.chp, herb.itemQty, herb.invSlot));
        Assert.Contains("[asset48]", Look("InvBtn0"));
        // The last use takes hp to 26 and empties both the list and the button.
        Player.useItem(herb);
        Assert.Equal(26, Player.chp);
        Assert.Empty(Player.itemList);
        Assert.Contains("[empty]", Look("InvBtn0"));
        var pot = (CntnAttr)Item("pot0");
        ItemAttr apple = Item("food0", false);
        // An item used from an open container leaves the container's list.
        pot.addItemToCntn(apple);
        Player.openContainer(pot);
        Player.useItem(apple);
        Assert.Empty(pot.itemList);
    }
}

public class RuleEquipmentTests : JobItemsTest
{
    [Fact]
    public void RuleForgeLevelsAddToAttackAndDefenceAndACursedPieceStartsAtMinusOne()
    {
        Run();
        // Attack 12 is written as 5 + 1 + 4 + 2 and defence 8 as 5 + 1 + 3 − 1. The last term of
        // each is the piece's forge level (+2 and −1), and the status texts show the same numbers.
        Player.eqpItem(Eqp("Weapon1", 2));
        Player.eqpItem(Eqp("Shield1", -1));
        Assert.Equal((5 + 1 + 4 + 2, 5 + 1 + 3 - 1), (Player.getPlayerAtk(), Player.getPlayerDef()));
        Assert.Equal(("12", "8"), (Player.atkTMP.text, Player.defTMP.text));
        // A cursed item set up from the Weapon1 row starts at forge −1. Its attack of 3 is the 4
        // counted for Weapon1 above, lowered by that −1.
        var cursed = new ItemAttr { IsCursed = true };
        cursed.setEqp(Google2u.EqpData.Instance.GetRow("Weapon1"));
        Assert.Equal((-1, 3), (cursed.forgeNum, cursed.getAtk()));
    }

    [Fact]
    public void RuleACursedPieceStaysOnUntilForgingLiftsTheCurse()
    {
        Run();
        ItemAttr cursed = Eqp("Weapon1", -1), other = Eqp("Weapon2");
        cursed.IsCursed = true;
        // Equipping the cursed sword a second time does not take it off, and a second weapon
        // cannot replace it.
        Player.eqpItem(cursed);
        Player.eqpItem(cursed);
        Player.eqpItem(other);
        Assert.Equal((true, false), (cursed.IsEquiped, other.IsEquiped));
        // The attack book raises the cursed −1 sword to 0 and lifts the curse. The next eqpItem
        // call then takes it off, leaving attack at 6, the 5 + 1 of the sum in the previous test.
        Player.useItem(Item("book0"));
        Assert.Equal((false, 0), (cursed.IsCursed, cursed.forgeNum));
        Player.eqpItem(cursed);
        Assert.False(cursed.IsEquiped);
        Assert.Equal(6, Player.getPlayerAtk());
    }

    [Fact]
    public void RuleRustLowersForgeUnlessTheMatchingAntiRustModBlocksIt()
    {
        Run();
        Player.isImmunity = true;
        ItemAttr sword = Eqp("Weapon1", 5), shield = Eqp("Shield1", 5);
        sword.addMod(ModType.AntiRustW);
        shield.addMod(ModType.AntiRustW);
        Player.eqpItem(sword);
        Player.eqpItem(shield);
        // An enemy on tile 24 is given the rust skill and attacks forty times. The sword's
        // AntiRustW keeps it at +5, while the shield with that same weapon mod drops below +5.
        Lay(24, enm: Enemy("enemy1")).getEnemy().btlSkl = EnemySkl.rustEqp;
        for (int i = 0; i < 40; i++) Dngn.enemyAttackPlayer(24);
        Assert.Equal(5, sword.forgeNum);
        Assert.True(shield.forgeNum < 5, "shield +" + shield.forgeNum);
        // Switching the shield's mod to AntiRustS stops any further drop from the level it has
        // reached.
        shield.modList[0] = ModType.AntiRustS;
        int left = shield.forgeNum;
        for (int i = 0; i < 40; i++) Dngn.enemyAttackPlayer(24);
        Assert.Equal(left, shield.forgeNum);
    }
}

public class RuleInventorySlotTests : JobItemsTest
{
    [Fact]
    public void RuleItemsTakeTheFirstFreeSlotAndAFullInventoryOrATakenSlotRefuses()
    {
        Run();
        // Eight items fill slots 0 to 7 in order, and eight is a full inventory, as the refused
        // add below shows.
        var items = Enumerable.Range(0, 8).Select(i => Item("food0")).ToList();
        Assert.Equal(Enumerable.Range(0, 8), items.Select(i => i.invSlot));
        Player.removeItemFromInv(items[3]);
        // Slot 3, just freed, is the first free one, so the next item takes it.
        Assert.Equal(3, Item("food1").invSlot);
        Assert.False(Player.addItemToInv(Item("food2", false)));
        Player.removeItemFromInv(items[5]);
        // With slot 5 free, asking for slot 0 fails because it is taken, while asking for slot 5
        // succeeds and brings the count back to 8.
        Assert.False(Player.addItemToInv(Item("food2", false), 0));
        Assert.True(Player.addItemToInv(Item("food2", false), 5));
        Assert.Equal(8, Player.itemList.Count);
    }

    [Fact]
    public void RuleAContainerRefusesAContainerAndKeepsItsOwnSlots()
    {
        Run();
        var pot = (CntnAttr)Item("pot0");
        Item("pot1");
        // Putting the second pot into the first brings the refusal alert, and neither the pot's
        // list nor the inventory changes.
        Do("drag InvBtn1 InvBtn0");
        Assert.Contains("AlartMsg: \"无法装入\"", Look());
        Assert.Empty(pot.itemList);
        Assert.Equal(2, Player.itemList.Count);
        var apples = Enumerable.Range(0, 5).Select(i => Item("food0", false)).ToList();
        // The pot holds four: the fifth apple is refused, and the four take slots 0 to 3.
        Assert.Equal(new[] { true, true, true, true, false }, apples.Select(a => pot.addItemToCntn(a)));
        Assert.Equal(new[] { 0, 1, 2, 3 }, pot.itemList.Select(a => a.invSlot));
        // Removing apples[1] straight from the list frees slot 1. Asking for slot 2, still held by
        // apples[2], fails, and the meat goes to the first free slot, 1, as a container item.
        pot.itemList.Remove(apples[1]);
        Assert.False(pot.addItemToCntn(Item("food4", false), 2));
        ItemAttr meat = Item("food4", false);
        Assert.True(pot.addItemToCntn(meat));
        Assert.Equal((1, InvType.cntn), (meat.invSlot, meat.invType));
        // Moving the meat from container slot 1 to 3 swaps it with apples[3], which goes to slot
        // 1.
        Do("click InvBtn0", "drag CntnSlot1 CntnSlot3");
        Assert.Equal((3, 1), (meat.invSlot, apples[3].invSlot));
        Assert.Contains("CntnSlot3: [asset69]", Look("CntnPnl"));
    }

    [Fact]
    public void RuleADroppedContainerKeepsTheCurseAndUnknownRollsOfItsDrop()
    {
        Run();
        // Every drop is set to be cursed and unknown, and pot0 is the floor's only item id. The
        // first container among twenty drops must therefore carry both flags into the inventory,
        // shown by the "???" label.
        Dngn.crntFloorData.cursedRate = Dngn.crntFloorData.unknownRate = 1;
        Dngn.crntFloorData.itemIDs = new System.Collections.Generic.List<string> { "pot0" };
        ItemAttr pot = Enumerable.Range(0, 20).Select(i => Dngn.createRandomItem(1f)).First(i => i is CntnAttr);
        Player.addItemToInv(pot);
        Assert.Equal((true, true), (pot.IsCursed, pot.IsUnknown));
        Assert.Contains("InvBtn0: [asset86] ULTMP=\"[asset6]\" LRTMP=\"???\"", Look("Inv"));
    }

    [Fact]
    public void RuleDroppedGearThatRollsAModAlsoGetsItsTriggerMod()
    {
        Run();
        // Out of 3000 drops, every piece of gear with mods must hold at least one mod listed in
        // ModData with type "Active" for a weapon, or "Passive" for any other piece.
        var modded = Enumerable.Range(0, 3000).Select(i => Dngn.createRandomItem(1f)).Where(i => i.itemType == ItemType.eqp && i.modList.Count > 0).ToList();
        Assert.NotEmpty(modded);
        Assert.All(modded, i => Assert.Contains(Google2u.ModData.Instance.Rows, r => i.modList.Contains(GameMgr.tStrToEnum<ModType>(r._modUID)) && r._modType == (i.eqpType == EqpType.Weapon ? "Active" : "Passive")));
    }
}

public class RuleItemBookTests : JobItemsTest
{
    [Fact]
    public void RuleMergeSumsForgeLevelsAndAddsModsUpToThree()
    {
        Run();
        Item("meld0");
        ItemAttr baseItem = Eqp("Weapon1", 1);
        baseItem.addMod(ModType.Cross);
        Eqp("Weapon0", 2).modList.AddRange(new[] { ModType.Cross, ModType.Hit });
        Eqp("Weapon2", -1).addMod(ModType.Critical);
        Eqp("Weapon3", 1).addMod(ModType.xPlant);
        // The merge book sits in slot 0 and the four weapons in slots 1 to 4. baseItem, dragged
        // first, is the one kept.
        Do("click InvBtn0", "drag InvBtn1 MergeBg", "drag InvBtn2 MergeBg", "drag InvBtn3 MergeBg", "drag InvBtn4 MergeBg");
        Assert.Contains("MergeTMP=\"请点击合成按钮\"", Look("MergePnl"));
        // Forge levels add up: 1 + 2 − 1 + 1 = 3. Mods join in order without repeats: Cross, then
        // Hit (Weapon0's Cross is already there), then Critical. xPlant is left out at the cap of
        // three.
        Do("click MergeDoBtn");
        Assert.Equal(new[] { baseItem }, Player.itemList);
        Assert.Equal(3, baseItem.forgeNum);
        Assert.Equal(new[] { ModType.Cross, ModType.Hit, ModType.Critical }, baseItem.modList);
    }

    [Fact]
    public void RuleMergeRefusesACursedBookASecondPanelAFourthMaterialAndCancelReturnsAll()
    {
        Run();
        ItemAttr cursedBook = Item("meld0");
        cursedBook.IsCursed = true;
        // The cursed merge book brings the curse alert, and its panel stays closed.
        Do("click InvBtn0");
        Assert.Contains("AlartMsg: \"因受到诅咒，无法使用\"", Look());
        Assert.False(Obj("MergePnl").activeSelf);
        Player.removeItemFromInv(cursedBook);
        Item("meld0");
        Item("identify0");
        for (int i = 0; i < 5; i++) Eqp("Weapon1");
        // With the merge panel open, the identify book in slot 1 opens no second panel.
        Do("click InvBtn0", "click InvBtn1");
        Assert.False(Obj("IdentifyPnl").activeSelf);
        // The base and three materials fill the panel. The fifth weapon brings the "Full" alert
        // and stays in slot 6.
        Do("drag InvBtn2 MergeBg", "drag InvBtn3 MergeBg", "drag InvBtn4 MergeBg", "drag InvBtn5 MergeBg", "drag InvBtn6 MergeBg");
        Assert.Contains("AlartMsg: \"Full\"", Look());
        Assert.Contains("[asset97]", Look("InvBtn6"));
        // Cancel gives everything back: seven items (two books and five weapons), each in a slot
        // of its own.
        Do("click MergeCancelBtn");
        Assert.Equal(7, Player.itemList.Count);
        Assert.Equal(7, Player.itemList.Select(i => i.invSlot).Distinct().Count());
    }

    [Fact]
    public void RuleAnItemDroppedFromAContainerOntoABookLeavesTheContainersCountAtOnce()
    {
        Run();
        var pot = (CntnAttr)Item("pot0");
        // The pot is in slot 0 with four weapons, the merge book in slot 1, the identify book in
        // slot 2 and the dispel book in slot 3.
        for (int i = 0; i < 4; i++) pot.addItemToCntn(Eqp("Weapon1", 0, false));
        Item("meld0");
        Item("identify0");
        Item("dispel0");
        Do("click InvBtn0", "click InvBtn1", "drag CntnSlot0 MergeBg");
        // The pot's label drops from 4/4 to 3/4 right after the first weapon leaves it, before any
        // merge is done.
        Assert.Contains("LRTMP=\"3/4\"", Look("InvBtn0"));
        Do("drag CntnSlot1 MergeBg");
        Assert.Contains("LRTMP=\"2/4\"", Look("InvBtn0"));
        // The identify and dispel panels each take the count down by one more, ending at 0/4.
        Do("click MergeCancelBtn", "click InvBtn2", "drag CntnSlot2 IdentifyBg");
        Assert.Contains("LRTMP=\"1/4\"", Look("InvBtn0"));
        Do("click IdentifyCancelBtn", "click InvBtn3", "drag CntnSlot3 DispelBg");
        Assert.Contains("LRTMP=\"0/4\"", Look("InvBtn0"));
    }

    [Fact]
    public void RuleIdentifyAndDispelReturnTheirItemsOnCancelAndWhenDone()
    {
        Run();
        // Entry 2 of isUnknownItem is the shared flag that identifying the herb clears, together
        // with the herb's own IsUnknown.
        Dngn.isUnknownItem[2] = true;
        // The herb is in slot 0, the sword in 1, the identify book in 2 and the dispel book in 3.
        ItemAttr herb = Item("herb0"), sword = Eqp("Weapon1");
        herb.IsUnknown = true;
        sword.IsCursed = true;
        Item("identify0");
        Item("dispel0");
        // Cancelling identify gives the herb back, so all four items remain.
        Do("click InvBtn2", "drag InvBtn0 IdentifyBg", "click IdentifyCancelBtn");
        Assert.Equal(4, Player.itemList.Count);
        // Identifying clears both flags and keeps the herb, while the book is used up, as the
        // count of three after the dispel cancel shows.
        Do("click InvBtn0", "drag InvBtn2 IdentifyBg", "click IdentifyDoBtn");
        Assert.Equal((false, false), (herb.IsUnknown, Dngn.isUnknownItem[2]));
        Assert.Contains(herb, Player.itemList);
        Do("click InvBtn3", "drag InvBtn1 DispelBg", "click DispelCancelBtn");
        Assert.Equal(3, Player.itemList.Count);
        // Dispelling lifts the curse and leaves just the herb and the sword, in slot order.
        Do("click InvBtn1", "drag InvBtn2 DispelBg", "click DispelDoBtn");
        Assert.False(sword.IsCursed);
        Assert.Equal(new[] { herb, sword }, Player.itemList.OrderBy(i => i.invSlot));
    }
}

public class RuleThrowAndCastTests : JobItemsTest
{
    /// <summary>
    /// Lays all 49 tiles. The bomb test treats tile 24 as the centre, with 17 and 31 above and
    /// below and 23 and 25 beside it.
    /// </summary>
    void Ground()
    {
        Run();
        for (int i = 0; i < 49; i++) Lay(i);
    }

    [Fact]
    public void RuleAThrownItemHitsForItsRangedAttackAsTrueDamage()
    {
        Ground();
        // Ranged attack is written as 10 + 4 + 1 = 15 for Weapon1 at +1, 10 + 1 = 11 for Shield1
        // at +1, and 40 for weed1.
        Assert.Equal((10 + 4 + 1, 10 + 1, 40), (Eqp("Weapon1", 1, false).getRangedAtk(), Eqp("Shield1", 1, false).getRangedAtk(), Item("weed1", false).getRangedAtk()));
        EnemyAttr boss = Lay(24, enm: Enemy("boss2")).getEnemy();
        // The thrown weed's 40 comes off boss2's 1100 hp in full, leaving 1060.
        Assert.True(Dngn.itemDropped(Item("weed1", false), 24));
        Assert.Equal(1100 - 40, boss.chp);
    }

    [Fact]
    public void RuleABombHitsItsTileAndFourNeighboursAndItsKillsUseNoDeathSkill()
    {
        Ground();
        Lay(23, grs: 1);
        Lay(25, grs: 1);
        // Enemies with the grass-planting end skill stand on 24 and on its neighbours 17 and 31,
        // with grass on 23 and 25. One more enemy stands on 18, which touches 24 only at a corner.
        foreach (int i in new[] { 24, 17, 31 }) Lay(i, enm: Enemy("enemy0")).getEnemy().endSkl = EnemySkl.plantGrass;
        EnemyAttr corner = Lay(18, enm: Enemy("enemy0")).getEnemy();
        // After three bombs on 24, the grass on 23 and 25 is cut (2) and enemyTotal reads 3. The
        // corner enemy keeps 4 hp, and no tile ends with grass, so no end skill planted any.
        for (int i = 0; i < 3; i++) Assert.True(Dngn.itemDropped(Item("bomb0", false), 24));
        Assert.Equal((2, 3), (Player.cGrassNum, Dngn.enemyTotal));
        Assert.Equal(4, corner.chp);
        Assert.Equal(0, Dngn.tileAttrs.Count(t => t.HasGrass));
    }

    [Fact]
    public void RuleASeedSowsItsGrassOverAnEnemyButACursedOneIsOnlyPlaced()
    {
        Ground();
        Lay(24, enm: Enemy("enemy0"));
        // seed1 dropped on the enemy's tile sets its grass to 2 and shows grass1.
        Dngn.itemDropped(Item("seed1", false), 24);
        Assert.Equal(2, Dngn.tileAttrs[24].grs);
        Assert.Contains("[grass1]", Look("Tile24"));
        ItemAttr seed = Item("seed0", false);
        seed.IsCursed = true;
        // A cursed seed0 only lies on tile 30 as its object and gives no grass.
        Dngn.itemDropped(seed, 30);
        Assert.Equal((0, seed), (Dngn.tileAttrs[30].grs, Dngn.tileAttrs[30].getObj()));
    }

    [Fact]
    public void RuleATileHoldingAnItemRefusesADropAndTheItemStays()
    {
        Ground();
        ItemAttr apple = Item("food0", false);
        Lay(24, obj: apple);
        Item("food4");
        // Tile 24 already holds the apple, so the meat dropped on it stays in inventory slot 0 and
        // the apple stays on the tile.
        Do("drag InvBtn0 Tile24");
        Assert.Contains("[asset69]", Look("InvBtn0"));
        Assert.Same(apple, Dngn.tileAttrs[24].getObj());
    }
}

public class RuleRewardAndPurchaseTests : JobItemsTest
{
    [Fact]
    public void RuleTheVideoRewardIsPaidOncePerResult()
    {
        Run();
        Player.cGrassNum = 50;
        // Giving up with 50 grass pays 10 stones. Two reward callbacks then bring the total to 20,
        // not 30, and the result panel shows 20.
        Do("click PlayerMenuBtn", "click GiveUpBtn", "wait 1");
        Assert.Equal(10, Player.stoneNum[0]);
        Mgr<AdMgr>().HandleRewardBasedVideoRewarded(null, EventArgs.Empty);
        Mgr<AdMgr>().HandleRewardBasedVideoRewarded(null, EventArgs.Empty);
        Assert.Equal(20, Player.stoneNum[0]);
        Assert.Contains("RewardTMP=\"[asset267]20\"", Look("ResultPnl"));
    }

    [Fact]
    public void RuleOnlyACompletedPurchaseAddsStonesTurnsAdsOffAndIsSaved()
    {
        Assert.Contains("[ad] banner shown", Console("click StartPnl"));
        Assert.False(Mgr<IAPMgr>().hasPurchased);
        // Completing the grasstier03 purchase hides the banner and saves 3150 paid stones along
        // with the purchased flag.
        Assert.Contains("[ad] banner hidden", Said(() => Mgr<IAPMgr>().OnPurchaseComplete(new Product("grasstier03"))));
        Assert.Equal((3150, true), (ES2.Load<int>("save04?tag=paidStone"), ES2.Load<bool>("save04?tag=hasPurchased")));
        // After a restart no ad line is printed and the menu shows 0 stones with 3150 paid. Giving
        // up with 50 grass then pays 20 with no video shown.
        Start();
        Assert.DoesNotContain("[ad]", Console("click StartPnl"));
        Assert.Contains("StoneTMP: \"[asset267]0 [3150]\"", Look("MainMenu"));
        Do("click MenuTile8", "click EnterBtn", "click HowToJaCloseBtn");
        Player.cGrassNum = 50;
        Assert.DoesNotContain("[ad]", Console("click PlayerMenuBtn", "click GiveUpBtn", "wait 1", "click ResultBackBtn"));
        Assert.Equal(20, Player.stoneNum[0]);
    }
}

public class RuleSavingTests : JobItemsTest
{
    long Stamp(int slot) => Mgr<SaveMgr>().tGetTimeStamp(slot);

    [Fact]
    public void RuleSavesRotateThroughThreeSlotsAndStartUpLoadsTheNewest()
    {
        SaveMgr save = Mgr<SaveMgr>();
        // A second save called at once is refused. Half a second later only slot 1 has a stamp, so
        // saving starts at slot 1.
        Assert.True(save.safeSave());
        Assert.False(save.safeSave());
        Cmd.Frames(0.5f);
        Assert.Equal((0L, true, 0L), (Stamp(0), Stamp(1) > 0, Stamp(2)));
        // Two more saves give slots 2 and 0 stamps as well.
        save.safeSave();
        Cmd.Frames(0.5f);
        save.safeSave();
        Cmd.Frames(0.5f);
        Assert.True(Stamp(0) > 0 && Stamp(2) > 0);
        // Stamps of 100, 300 and 200 make slot 1 the newest. Start-up therefore loads its playTime
        // of 7, and the next save goes to slot 2, leaving 0 and 1 as they were set.
        ES2.Save<long>(100, "save00?tag=timeStamp");
        ES2.Save<long>(300, "save01?tag=timeStamp");
        ES2.Save<long>(200, "save02?tag=timeStamp");
        ES2.Save<int>(7, "save01?tag=playTime");
        Start();
        Assert.Equal(7, Player.playTime);
        Mgr<SaveMgr>().safeSave();
        Cmd.Frames(0.5f);
        Assert.Equal((100L, 300L, true), (Stamp(0), Stamp(1), Stamp(2) > 300));
    }

    [Fact]
    public void RuleContinueDataRoundTripsItemsAndAContainerWithItsItems()
    {
        Run();
        ItemAttr sword = Eqp("Weapon1", 2);
        sword.modList.AddRange(new[] { ModType.Cross, ModType.Hit });
        sword.IsCursed = true;
        Player.eqpItem(sword);
        ItemAttr herb = Item("herb0");
        herb.IsUnknown = true;
        herb.itemQty = 3;
        var pot = (CntnAttr)Item("pot1");
        // The meat asks for container slot 2, and the shield then takes the first free slot, 0.
        pot.addItemToCntn(Item("food4", false), 2);
        pot.addItemToCntn(Eqp("Shield1", 1, false));
        // The apple is put in inventory slot 6, leaving a gap after the pot.
        Player.addItemToInv(Item("food0", false), 6);
        Mgr<SaveMgr>().saveContinueData();
        Start();
        // Loading uses up the continue data.
        Mgr<SaveMgr>().loadContinueData();
        Assert.False(Mgr<SaveMgr>().hasContinueData());
        var items = Player.itemList.OrderBy(i => i.invSlot).ToList();
        Assert.Equal(new[] { "短剑", "药草", "石器", "苹果" }, items.Select(i => i.itemName));
        Assert.Equal((2, true, true), (items[0].forgeNum, items[0].IsCursed, items[0].IsEquiped));
        Assert.Equal(new[] { ModType.Cross, ModType.Hit }, items[0].modList);
        Assert.Equal((true, 3, ItemFx.Heal), (items[1].IsUnknown, items[1].itemQty, items[1].fxType[0]));
        Assert.Equal(6, items[3].invSlot);
        var loadedPot = Assert.IsType<CntnAttr>(items[2]);
        // The pot comes back with its size of 4 and both items in their container slots, the
        // shield still at +1.
        Assert.Equal(4, loadedPot.maxCntnSize);
        Assert.Equal(new[] { ("肉", 2, InvType.cntn), ("木盾", 0, InvType.cntn) }, loadedPot.itemList.Select(i => (i.itemName, i.invSlot, i.invType)));
        Assert.Equal(1, loadedPot.itemList[1].forgeNum);
    }

    [Fact]
    public void RuleContinueDataIsDeletedWhenResultsShow()
    {
        Run();
        Mgr<SaveMgr>().saveContinueData();
        Assert.True(Mgr<SaveMgr>().hasContinueData());
        // 999 true damage ends the run, which shows the result panel and deletes the continue
        // data.
        Player.giveTrueDmgToPlayer(999);
        Assert.False(Mgr<SaveMgr>().hasContinueData());
        Assert.True(Obj("ResultPnl").activeSelf);
    }
}
