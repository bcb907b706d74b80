// Jobs 17-28 of shared/jobs.md (items, item panels, end of a run, continue, save slots), one short
// test each, played through the host's typed commands and checked on what the player sees.
using System;
using System.IO;
using System.Linq;
using Google2u;
using Xunit;

/// <summary>The item tests play on a floor with no enemy, and make equipment.</summary>
public abstract class JobItemsTest : GameTest
{
    /// <summary>
    /// Declared with new rather than override, so only calls made through JobItemsTest or its
    /// subclasses reach it; the base Run goes first so that Calm acts on the floor the base has
    /// already set up.
    /// </summary>
    protected new void Run()
    {
        base.Run();
        Calm();
    }

    /// <summary>A weapon or shield of the equipment table with the given forge level, given to the hero when asked.</summary>
    protected ItemAttr Eqp(string id, int forge = 0, bool give = true)
    {
        // A fresh ItemAttr each call, so two calls with the same id give two separate items, each
        // filled from the table row that GetRow finds for id.
        var ia = new ItemAttr();
        ia.setEqp(EqpData.Instance.GetRow(id));
        // Set after setEqp, so the forge argument replaces whatever setEqp leaves in forgeNum.
        ia.forgeNum = forge;
        // With give false the item is only built and returned, for a test that means to put it
        // somewhere other than the inventory.
        if (give) Player.addItemToInv(ia);
        // Returned whether given or not, so a caller can set IsCursed or call addMod on an item
        // that already sits in its inventory slot.
        return ia;
    }
}

/// <summary>
/// Each test builds its inventory in order, so the first item given sits in InvBtn0, the next in
/// InvBtn1 and so on; the taps and drags then refer to those slots by number.
/// </summary>
public class JobsItemsAndEndTests : JobItemsTest
{
    [Fact]
    public void Job17_UseHealsFeedsTakesTheHerosWeedEffectAndRefusesCursedItems()
    {
        Run();
        // Hp and hunger are lowered first so that the changes show: the herb takes hp from 10 to
        // 18 with a popup of 8 and hunger from 50 to 52, then the weed takes hunger to 55.
        Player.chp = 10;
        Player.cHunger = 50;
        Item("herb0");
        Item("weed0");
        // Only the drink is cursed, so only the third tap is refused, and the drink must still be
        // in InvBtn2 afterwards.
        Item("drink0").IsCursed = true;
        Do("click InvBtn0");
        string seen = Look();
        Assert.Contains("HpTMP: \"18/43\"", seen);
        Assert.Contains("HngTMP: \"52/100\"", seen);
        Assert.Contains("seen popup: \"8\"", seen);
        // A used item leaves its slot empty and later items do not move up, which is why the weed
        // is still tapped as InvBtn1.
        Assert.Contains("InvBtn0: [empty]", seen);
        Do("click InvBtn1");
        Assert.Contains("HngTMP: \"55/100\"", Look());
        Do("click InvBtn2");
        Assert.Contains("AlartMsg: \"因受到诅咒，无法使用\"", Look());
        Assert.Contains("[asset53]", Look("InvBtn2"));
    }

    [Fact]
    public void Job18_EquipAndUnequipShowOldToNewAndCursedGearSticks()
    {
        Run();
        // Weapon1 lands in InvBtn0 and the cursed Weapon0 in InvBtn1.
        Eqp("Weapon1");
        Eqp("Weapon0").IsCursed = true;
        Do("click InvBtn0");
        // The message gives attack before and after, 6 -> 10, and the E badge marks the equipped
        // slot.
        Assert.Contains("AlartMsg: \"装备上了短剑 6 -> 10\"", Look());
        Assert.Contains("ULTMP=\"E\"", Look("InvBtn0"));
        Assert.Contains("AtkTMP: \"10\"", Look("PlayerInfo"));
        // A second tap on the equipped slot takes the weapon off, and attack falls back to 6.
        Do("click InvBtn0");
        Assert.Contains("AlartMsg: \"短剑被取下了\"", Look());
        Assert.Contains("AtkTMP: \"6\"", Look("PlayerInfo"));
        // The first tap equips the cursed weapon and shows its curse; the second tap would take it
        // off but is refused, so attack stays at 8 with it still on.
        Do("click InvBtn1", "click InvBtn1");
        string seen = Look();
        Assert.Contains("seen AlartMsg: \"短刀被诅咒了!\"", seen);
        Assert.Contains("seen AlartMsg: \"因受到诅咒，无法更换装备\"", seen);
        Assert.Contains("AtkTMP: \"8\"", seen);
    }

    [Fact]
    public void Job19_DragSwapsInventorySlotsAndStoresOntoAContainer()
    {
        Run();
        Item("food0");
        Item("food4");
        Item("pot0");
        // Dropping one inventory slot onto another swaps their contents, so the two icons trade
        // places.
        Do("drag InvBtn0 InvBtn1");
        Assert.Contains("InvBtn0: [asset69]", Look("Inv"));
        Assert.Contains("InvBtn1: [asset64]", Look("Inv"));
        // After the swap InvBtn1 holds the first food; dropping it on the pot in InvBtn2 stores it
        // instead of swapping, so the source slot empties and the pot's counter reads 1/4.
        Do("drag InvBtn1 InvBtn2");
        string inv = Look("Inv");
        Assert.Contains("InvBtn1: [empty]", inv);
        Assert.Contains("InvBtn2: [asset61] LRTMP=\"1/4\"", inv);
    }

    [Fact]
    public void Job20_ContainerOpensAndItsItemsAreUsedDraggedOutAndIn()
    {
        Run();
        var pot = (CntnAttr)Item("pot0");
        // The herb is put straight into the pot and not into the inventory, so the food given next
        // takes InvBtn1.
        pot.addItemToCntn(Item("herb0", false));
        Item("food0");
        Player.chp = 10;
        // Tapping a container opens its panel instead of using it, and its slot gets the Opened
        // badge.
        Do("click InvBtn0");
        Assert.Contains("ULTMP=\"Opened\"", Look("InvBtn0"));
        Assert.Contains("CntnSlot0: [asset48]", Look("CntnPnl"));
        // An item used from the container works as it does from the inventory, hp 10 to 18, and
        // its container slot empties.
        Do("click CntnSlot0");
        Assert.Contains("HpTMP: \"18/43\"", Look("PlayerInfo"));
        Assert.Contains("CntnSlot0: [empty]", Look("CntnPnl"));
        // The food goes into the chosen container slot, CntnSlot2, and then back out to the empty
        // InvBtn3; after the round trip the pot's counter is back at 0/4.
        Do("drag InvBtn1 CntnSlot2");
        Assert.Contains("CntnSlot2: [asset64]", Look("CntnPnl"));
        Assert.Contains("InvBtn1: [empty]", Look("Inv"));
        Do("drag CntnSlot2 InvBtn3");
        Assert.Contains("InvBtn3: [asset64]", Look("Inv"));
        Assert.Contains("LRTMP=\"0/4\"", Look("InvBtn0"));
        // A second tap on the open container closes its panel.
        Do("click InvBtn0");
        Assert.False(Obj("CntnPnl").activeSelf);
    }

    [Fact]
    public void Job21_DropsOntoTilesPlaceThrowBombAndSow()
    {
        Run();
        // All 49 tiles of the 7-wide grid are laid, with grass of kind 1 on seven of them and none
        // on the rest, so every grass change that follows comes from the drops.
        for (int i = 0; i < 49; i++) Lay(i, grs: new[] { 10, 17, 18, 23, 24, 25, 31 }.Contains(i) ? 1 : 0);
        EnemyAttr mouse = Lay(16, enm: Enemy("enemy1", 999)).getEnemy();
        Item("food0");
        Eqp("Weapon4");
        Item("weed0");
        Item("bomb0");
        Item("seed2");
        // Five drops in a row: the food onto empty tile 0, the weapon onto the enemy on 16, the
        // weed onto grass tile 10, the bomb onto 24 and the seed onto bare tile 40.
        Do("drag InvBtn0 Tile0", "drag InvBtn1 Tile16", "drag InvBtn2 Tile10", "drag InvBtn3 Tile24", "drag InvBtn4 Tile40");
        string seen = Look();
        Assert.Contains("Tile0: [ground0] [asset64]", seen);
        Assert.Contains("seen popup: \"21\"", seen);
        // The grass count and the drawings checked on tiles 18 and 40 show what the drops did to
        // the grass; tile 18 keeps its grass, and tile 40 gets a grass drawing it did not have.
        Assert.Contains("GrassTMP: \"6[asset73]\"", seen);
        Assert.Contains("Tile18: [ground0] [grass0]", seen);
        Assert.Contains("Tile40: [ground0] [grass2]", seen);
        // Every dropped item is used up, so no inventory slot shows an icon afterwards.
        Assert.DoesNotContain("[asset", Look("Inv"));
    }

    [Fact]
    public void Job22_MergeBookSumsForgeAndModsRefusesAndCancels()
    {
        Run();
        // Slots: book 0, Weapon1 with forge 1 in 1, Weapon2 with forge 2 and the Cross mod in 2,
        // the shield in 3, food in 4.
        Item("meld0");
        Eqp("Weapon1", 1);
        Eqp("Weapon2", 2).addMod(ModType.Cross);
        Eqp("Shield0");
        Item("food0");
        Do("click InvBtn0");
        Assert.Contains("MergeTMP=\"请放入作为合成基础的道具\"", Look("MergePnl"));
        // The refusals come in this order: the food is refused on the drop as not equipment,
        // MergeDoBtn refuses with no base, then refuses with a base but no material, and the
        // shield is refused as material for a weapon base.
        Do("drag InvBtn4 MergeBg");
        Assert.Contains("AlartMsg: \"无法合成装备以外的物品。\"", Look());
        Do("click MergeDoBtn");
        Assert.Contains("AlartMsg: \"No Base Item\"", Look());
        Do("drag InvBtn1 MergeBg", "click MergeDoBtn");
        Assert.Contains("AlartMsg: \"No Mat Item\"", Look());
        Do("drag InvBtn3 MergeBg");
        Assert.Contains("AlartMsg: \"Wrong item type.\"", Look());
        // With Weapon2 as material the forge levels add, 1 + 2 = 3, shown as +3, and Weapon2's
        // Cross mod moves onto the result, which shows in InvBtn0 once the panel has closed.
        Do("drag InvBtn2 MergeBg", "click MergeDoBtn");
        Assert.False(Obj("MergePnl").activeSelf);
        Assert.Contains("InvBtn0: [asset97] LRTMP=\"+3\"", Look("Inv"));
        Do("click InvBtn0");
        string info = Look();
        Assert.True(info.Contains("ItemInfoTMP: \"短剑 : 十字攻击 刀身很短的剑。\""), info);
        // Equipping the result gives 6 -> 13: Weapon1 alone gives 10 (Job18), and the three forge
        // levels add one each.
        Assert.True(info.Contains("AlartMsg: \"装备上了短剑 6 -> 13\""), info);
    }

    [Fact]
    public void Job23_IdentifyBookMakesUnknownItemsKnown()
    {
        Run();
        Item("identify0");
        Item("herb0").IsUnknown = true;
        // The flag is set on the item directly, so the slot only shows ??? after updateInvBtns
        // redraws the buttons.
        Player.updateInvBtns();
        Assert.Contains("InvBtn1: [asset73] LRTMP=\"???\"", Look("Inv"));
        // Confirming with nothing dropped in is refused and leaves the panel open for the next
        // drag.
        Do("click InvBtn0", "click IdentifyDoBtn");
        Assert.Contains("AlartMsg: \"没有需要鉴定的道具。\"", Look());
        Do("drag InvBtn1 IdentifyBg", "click IdentifyDoBtn");
        Assert.Contains("AlartMsg: \"鉴定完成了\"", Look());
        // Once the herb is identified the panel closes, and the herb shows in InvBtn0 with its own
        // icon in place of ???.
        Assert.Contains("InvBtn0: [asset48]", Look("Inv"));
        Assert.False(Obj("IdentifyPnl").activeSelf);
    }

    [Fact]
    public void Job24_DispelBookLiftsCurses()
    {
        Run();
        Item("dispel0");
        Eqp("Weapon1").IsCursed = true;
        // As with IsUnknown, the curse badge only shows after the buttons are redrawn.
        Player.updateInvBtns();
        Assert.Contains("ULTMP=\"[asset6]\"", Look("InvBtn1"));
        Do("click InvBtn0", "click DispelDoBtn");
        Assert.Contains("AlartMsg: \"没有需要解咒的道具。\"", Look());
        // Dropping the cursed weapon and confirming lifts the curse; the weapon then shows in
        // InvBtn0 without the curse badge.
        Do("drag InvBtn1 DispelBg", "click DispelDoBtn");
        Assert.Contains("AlartMsg: \"解咒完成了\"", Look());
        Assert.Contains("InvBtn0: [asset97]", Look("Inv"));
        Assert.DoesNotContain("asset6", Look("InvBtn0"));
    }

    [Fact]
    public void Job25_PlayerMenuCancelsShowsHowToAndGivesUp()
    {
        Run();
        // Cancel must close the menu, because the next step opens it again from PlayerMenuBtn.
        Do("click PlayerMenuBtn", "click PlayerMenuCancelBtn");
        Assert.False(Obj("PlayerMenuPnl").activeSelf);
        Do("click PlayerMenuBtn", "click HowToBtn");
        Assert.Contains("HowToJa: [howtoja]", Look());
        // Give up needs the one-second wait before the result panel and the give-up log line can
        // be seen.
        Do("click HowToJaCloseBtn", "click PlayerMenuBtn", "click GiveUpBtn", "wait 1");
        string result = Look();
        Assert.Contains("NewLogTMP=\"放弃冒险并返回\"", result);
        Assert.Contains("ResultTMP=\"打倒的敌人数", result);
    }

    [Fact]
    public void Job26_ResultScoresPaysStonesDoublesOnceByVideoAndGoesBack()
    {
        // The second dungeon is unlocked so the taps can enter it; its difficulty bonus of 2.0
        // shows on the result.
        Dngn.dngnUnlockFlgs[1] = 1;
        Do("click StartPnl", "click MenuTile10", "click EnterBtn", "click HowToJaCloseBtn");
        // The run totals are set by hand; they are the same totals that give a score of 68 at
        // floor 3 in RuleScore, and with the 2.0 bonus that becomes 136.
        Dngn.enemyTotal = 10;
        Dngn.eliteTotal = 2;
        Dngn.bossTotal = 1;
        Player.cGrassNum = 5;
        Dngn.crntFloorNum = 3;
        Do("click PlayerMenuBtn", "click GiveUpBtn", "wait 1");
        string result = Look("ResultPnl");
        Assert.Contains("难度奖励  2.0", result);
        // The reward is the score divided by five, rounded down: 136 / 5 = 27.
        Assert.Contains("ScoreTMP=\"Score / 136\"", result);
        Assert.Contains("RewardTMP=\"[asset267]27\"", result);
        // The stones are already saved when the result shows, before any button on it is tapped.
        Assert.Equal(27, ES2.Load<int>("save04?tag=freeStone"));
        Assert.Contains("[ad] rewarded video shown", Console("click VideoAdBtn"));
        // The video doubles the reward once, 27 to 54; its button then leaves the panel, so it
        // cannot be tapped again, and the saved value follows.
        Assert.Contains("RewardTMP=\"[asset267]54\"", Look("ResultPnl"));
        Assert.DoesNotContain("VideoAdBtn", Look("ResultPnl"));
        Assert.Equal(54, ES2.Load<int>("save04?tag=freeStone"));
        // Going back shows an interstitial ad and a main menu that shows the doubled total.
        Assert.Contains("[ad] interstitial shown", Console("click ResultBackBtn"));
        Assert.Contains("StoneTMP: \"[asset267]54\"", Look("MainMenu"));
    }

    [Fact]
    public void Job26_UnderTheOpenResultATileTakesNoTapAndNoSecondResultComes()
    {
        Run();
        // Evasion 0 and 1 hp mean the enemy's blow from tile 24 would end the run a second time if
        // turns still ran under the result panel.
        Player.eva = 0;
        Player.chp = 1;
        Lay(24, enm: Enemy("enemy1")).getEnemy().cWaitTime = 1;
        // The grass on tile 3 gives the tap below something to act on if the tile still took
        // pointer events.
        Lay(3, grs: 1);
        Do("click PlayerMenuBtn", "click GiveUpBtn", "wait 1");
        // Cmd.Execute is called directly so that the refusal can be read from Output; playTime
        // staying at 1 shows that the ended run was counted only once.
        Cmd.Execute("click Tile3");
        Assert.Contains("'Tile3' takes no pointer event", Output.ToString());
        Assert.Equal(1, Player.playTime);
    }

    [Fact]
    public void Job27_ContinueRestoresTheRunOrDiscardsIt()
    {
        Run();
        // The pot holds the meat, and Weapon1 with forge 2 lands in itemList[1] and is equipped;
        // 10 exp makes level 2 and hp is set to 20, and the stair then saves the run.
        var pot = (CntnAttr)Item("pot0");
        pot.addItemToCntn(Item("food4", false));
        Eqp("Weapon1", 2);
        Player.eqpItem(Player.itemList[1]);
        Player.addExp(10);
        Player.chp = 20;
        Do(Stair());
        Start();
        // Start again before the title tap brings up the continue prompt for the saved run.
        Do("click StartPnl");
        Assert.Contains("Continue?", Look("ContinuePnl"));
        Do("click ContinueOkBtn");
        string run = Look();
        Assert.Contains("FloorTMP: \"2F\"", run);
        Assert.Contains("LvTMP: \"Lv 2\"", run);
        // At level 2 max hp is 46, 3 above level one's 43, and attack is 13: 7 at level 2 plus 4
        // for Weapon1 plus 2 for its forge levels.
        Assert.Contains("HpTMP: \"20/46\"", run);
        Assert.Contains("AtkTMP: \"13\"", run);
        Assert.Contains("InvBtn1: [asset97] ULTMP=\"E\" LRTMP=\"+2\"", run);
        // The pot keeps its counter across the reload, and opening it shows the meat still inside.
        Assert.Contains("InvBtn0: [asset61] LRTMP=\"1/4\"", run);
        Do("click InvBtn0");
        Assert.Contains("CntnSlot0: [asset69]", Look("CntnPnl"));
        // A second Start with the NG answer drops the saved run: the prompt closes and temp01 is
        // gone.
        Start();
        Do("click StartPnl", "click ContinueNgBtn");
        Assert.False(Obj("ContinuePnl").activeSelf);
        Assert.False(ES2.Exists("temp01"));
    }

    /// <summary>A slot unlocks the second dungeon; a run there is saved by a stair.</summary>
    void SaveARunInTheSecondDungeon(params string[] items)
    {
        // The save slot is written as a file, with the first two dungeon flags set, so that
        // MenuTile10 can be entered after Start.
        File.WriteAllText(Path.Combine(Data, "save00"), "{\"timeStamp\":1,\"charFlag\":[1,0,0,0,0,0,0,0],\"dngnUnlockFlgs\":[1,1,0,0,0,0],\"playTime\":1}");
        Start();
        Do("click StartPnl", "click MenuTile10", "click EnterBtn");
        Calm();
        // The items are given in order and marked unknown before the stair saves the run, so the
        // first id sits in InvBtn0.
        foreach (string id in items) Item(id).IsUnknown = true;
        Do(Stair());
    }

    [Fact]
    public void Job27_AContinuedRunKeepsItsUnknownNames()
    {
        SaveARunInTheSecondDungeon("weed0", "herb0");
        string Names()
        {
            // Reads the info text of InvBtn1 and then InvBtn0, the herb before the weed, so the
            // two strings can be compared in the same order before and after the reload.
            Do("click InvBtn1");
            string herb = Look("ItemInfoTMP");
            Do("click InvBtn0");
            return herb + Look("ItemInfoTMP");
        }
        string names = Names();
        Start();
        Do("click StartPnl", "click ContinueOkBtn");
        // Equal strings mean the same unknown names are shown after the continue.
        Assert.Equal(names, Names());
    }

    [Fact]
    public void Job27_AContinuedRunPlaysItsDungeonsMusic()
    {
        SaveARunInTheSecondDungeon();
        Start();
        Do("click StartPnl", "click ContinueOkBtn");
        // bgm1 plays, where the title plays bgm0 (Job01), so the music follows the dungeon the
        // saved run was in.
        Assert.Contains("audio BGM: bgm1", Look());
    }

    [Fact]
    public void Job28_SavesRotateAndTheNewestSlotIsLoadedAtStart()
    {
        // Hero 3, the second dungeon and 50 grass all reach the save that the give-up makes.
        Player.unlockChar(3);
        Dngn.dngnUnlockFlgs[1] = 1;
        Run();
        Player.cGrassNum = 50;
        Do("click PlayerMenuBtn", "click GiveUpBtn", "wait 1");
        // The first save goes to save01 and not to save00, so the slots take turns.
        Assert.True(ES2.Exists("save01?tag=timeStamp"));
        Assert.False(ES2.Exists("save00?tag=timeStamp"));
        // Stamping save00 with 1 makes it older than save01, so a load of the newest slot has to
        // pick save01.
        ES2.Save<long>(1, "save00?tag=timeStamp");
        Start();
        Do("click StartPnl", "click CrntCharBtn");
        Assert.Contains("草原 - 中级", Look("MainMenu"));
        Assert.Contains("StoneTMP: \"[asset267]10\"", Look("MainMenu"));
        // Hero 3 is not drawn black, and playTime is 1, both read from save01.
        Assert.DoesNotContain("CharBtn3: [char3_0 black]", Look("CharSel"));
        Assert.Equal(1, Player.playTime);
        Do("click CharOkBtn", "click MenuTile8", "click EnterBtn");
        // The how-to panel that Job09 sees on a fresh start does not open here.
        Assert.DoesNotContain("HowToJa", Look());
    }

    [Fact]
    public void Job28_OfTwoSavesInOneSecondTheLaterIsLoadedAtStart()
    {
        Player.addFreeStone(600);
        Run();
        // The result save and the purchase save are made during one test, within one second; only
        // the later one holds hero 1, so it has to be the one loaded.
        Do("click PlayerMenuBtn", "click GiveUpBtn", "wait 1", "click ResultBackBtn", "click MenuTile36", "click ShopBtn1");
        Start();
        Assert.True(Player.charIsUnlocked(1));
    }
}
