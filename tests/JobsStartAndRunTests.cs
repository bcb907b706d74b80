// Jobs 1-16 of shared/jobs.md (start, title, menu, shop, settings, a run), one short test each,
// played through the host's typed commands and checked on what the player sees.
using System;
using System.IO;
using System.Linq;
using Google2u;
using UnityEngine;
using Xunit;

public class JobsStartAndRunTests : GameTest
{
    [Fact]
    public void Job01_BootLoadsTheNewestSlotThenShowsTheTitle()
    {
        // save01 has the newer stamp, 300 against 100, and unlocks hero 1; save00 unlocks hero 2.
        ES2.Save<long>(100, "save00?tag=timeStamp");
        ES2.Save<int>(new[] { 1, 0, 1, 0, 0, 0, 0, 0 }, "save00?tag=charFlag");
        ES2.Save<long>(300, "save01?tag=timeStamp");
        ES2.Save<int>(new[] { 1, 1, 0, 0, 0, 0, 0, 0 }, "save01?tag=charFlag");
        Start();
        string title = Look();
        Assert.Contains("StartPnl: [title]", title);
        Assert.DoesNotContain("LoadingPnl", title);
        Assert.Contains("audio BGM: bgm0", title);
        Do("click StartPnl", "click CrntCharBtn");
        // Hero 1 is shown unlocked and hero 2 black, so the picker reads only save01.
        Assert.Contains("CharBtn1: [char1_0]", Look("CharSel"));
        Assert.Contains("CharBtn2: [char2_0 black]", Look("CharSel"));
    }

    [Fact]
    public void Job02_TitleTapShowsMenuStonesContinuePromptAndBanner()
    {
        ES2.Save<int>(123, "save04?tag=freeStone");
        // A saved floor number in temp01 is enough for the continue prompt to show after the title
        // tap.
        ES2.Save<int>(2, "temp01?tag=crntFloorNum");
        Start();
        // Console returns what the command printed, which is where the banner ad shows up.
        string ads = Console("click StartPnl");
        string menu = Look("MainMenu");
        Assert.Contains("Label0=\"草原 - 初级\" Label6=\"商店\" Label8=\"设置\"", menu);
        // Only the first dungeon's label shows, since nothing here unlocks the second.
        Assert.DoesNotContain("草原 - 中级", menu);
        Assert.Contains("StoneTMP: \"[asset267]123\"", menu);
        Assert.Contains("Continue?", Look("ContinuePnl"));
        Assert.Contains("[ad] banner shown", ads);
        Assert.DoesNotContain("StartPnl", Look());
    }

    [Fact]
    public void Job03_MenuGrassIsCutFirstThenTheTileOpens()
    {
        Do("click StartPnl", "click MenuTile10");
        Assert.Contains("seen popup: \"草啊!!\"", Look());
        Assert.DoesNotContain("grass", Look("MenuTile10"));
        // The first tap on a menu tile only cuts its grass; the second tap reaches the tile
        // itself.
        Do("click MenuTile10");
        Assert.Contains("seen popup: \"Locked\"", Look());
    }

    [Fact]
    public void Job04_DungeonTileOpensPerksLockedAndNotReadyTilesSaySo()
    {
        Dngn.dngnUnlockFlgs[3] = 1;
        // MenuTile24 is tapped twice because the first tap only cuts its grass.
        Do("click StartPnl", "click MenuTile22", "click MenuTile24", "click MenuTile24");
        string seen = Look();
        Assert.Contains("seen popup: \"Not ready\"", seen);
        Assert.Contains("seen popup: \"Locked\"", seen);
        Do("click MenuTile8");
        string perks = Look("PerkPnl");
        Assert.Contains("DngnDesTMP=\"草原 - 初级 / 道具的种类很少、适合新手\"", perks);
        Assert.Contains("itemTMP=\"杂草 [asset267]40 / 一般的杂草。\"", perks);
        Assert.Contains("itemTMP=\"肉 [asset267]180 / 饱腹度回复90。\"", perks);
    }

    [Fact]
    public void Job05_PerkBoughtWithEnoughStonesStartsTheRunWithIt()
    {
        // 50 stones: PerkBtn1's price is refused, PerkBtn0 costs 40 and leaves 50 - 40 = 10, which
        // is saved at once.
        Player.addFreeStone(50);
        Do("click StartPnl", "click MenuTile8", "click PerkBtn1");
        Assert.Contains("AlartMsg: \"金钱不足\"", Look());
        Do("click PerkBtn0");
        Assert.Contains("[asset73]", Look("InvBtn0"));
        Assert.Contains("FloorMsg: \"草原 - 初级 1F\"", Look());
        Assert.Equal(10, ES2.Load<int>("save04?tag=freeStone"));
    }

    [Fact]
    public void Job05_ANewRunAfterALevelledOneStartsAtFullHpOfALevelOneHero()
    {
        Run();
        Player.crntLv = 3;
        // The run ends at level 3, yet the next run starts at level one's full 43/43.
        Do("click PlayerMenuBtn", "click GiveUpBtn", "wait 1", "click ResultBackBtn", "click MenuTile8", "click EnterBtn");
        Assert.Contains("HpTMP: \"43/43\"", Look("PlayerInfo"));
    }

    [Fact]
    public void Job06_HeroPickerTakesOnlyUnlockedHeroesAndOkAppliesStatsAndPerks()
    {
        Player.unlockChar(1);
        // Hero 2 is still locked, so picking it is refused, and the picker stays on the current
        // hero.
        Do("click StartPnl", "click CrntCharBtn", "click CharBtn2");
        Assert.Contains("AlartMsg: \"无法使用。\"", Look());
        Do("click CharBtn1");
        Assert.Contains("CharTMP=\"佣兵 / ", Look("CharSel"));
        // OK applies hero 1: its perk joins the perk list, and the run starts at 41/41 hp with
        // attack 9.
        Do("click CharOkBtn");
        Assert.Contains("CrntCharBtn: [char1_0]", Look("CharSel"));
        Do("click MenuTile8");
        Assert.Contains("进攻之书+", Look("PerkPnl"));
        Do("click EnterBtn");
        Assert.Contains("HpTMP: \"41/41\"", Look("PlayerInfo"));
        Assert.Contains("AtkTMP: \"9\"", Look("PlayerInfo"));
    }

    [Fact]
    public void Job06_ThePickerOpensOnTheHeroInPlay()
    {
        Player.unlockChar(1);
        Player.crntCharID = 1;                                // as a continued run's data sets it
        // OK without picking keeps hero 1.
        Do("click StartPnl", "click CrntCharBtn", "click CharOkBtn");
        Assert.Equal(1, Player.getCrntCharID());
        // Reopening the picker and picking hero 0 changes the picker's text to hero 0.
        Do("click CharChangeBtn", "click CharBtn0");
        Assert.Contains("CharTMP=\"冒险者 / ", Look("CharSel"));
    }

    [Fact]
    public void Job07_ShopUnlocksAHeroForStonesSavedAtOnceAndPacksFailUnpaid()
    {
        Player.addFreeStone(600);
        // ShopBtn2 costs more than 600 and is refused; ShopBtn1 costs 500 and leaves 100.
        Do("click StartPnl", "click MenuTile36", "click ShopBtn2");
        Assert.Contains("AlartMsg: \"草结晶不足\"", Look());
        Do("click ShopBtn1");
        Assert.Contains("AlartMsg: \"佣兵被解锁了。\"", Look());
        // Both the unlock and the 100 left over are still there after Start, so the purchase was
        // saved when it was made.
        Start();
        Do("click StartPnl", "click MenuTile36");
        Assert.Contains("desTMP=\"解锁佣兵 / 已获得\"", Look("ShopBtn1"));
        Assert.Contains("[asset267]100", Look("StoneTMP"));
        Do("click ShopBtn1");
        Assert.Contains("AlartMsg: \"已经解锁。\"", Look());
        Assert.Contains("Pack0: \"草结晶 1000个\"", Look("ShopPnl"));
        Do("click Pack0");
        // The pack purchase fails, and hasPurchased must stay false afterwards.
        Assert.Contains("AlartMsg: \"purchase failed.\"", Look());
        Assert.False(Mgr<IAPMgr>().hasPurchased);
    }

    [Fact]
    public void Job08_SettingsSaveLanguageAndVolumesPreviewSfxCloseAndQuit()
    {
        // The BGM slider is dragged to its third mark, the SFX slider to its eighth, and English
        // is picked.
        Do("click StartPnl", "click MenuTile40", "click LangEn",
            "drag BgmSlider BgmSlider/Vol3", "press BgmSlider 0.1", "drag SfxSlider SfxSlider/Vol8");
        Look();
        // Pressing the SFX slider plays sound0 as a preview.
        Do("press SfxSlider 0.1");
        Assert.Contains("seen sound: sound0", Look());
        Do("click SettingCloseBtn");
        Assert.False(Obj("SettingPnl").activeSelf);
        // After Start the language and both volumes come back as they were set, 0.3 and 0.8, and
        // the menu labels are in English.
        Start();
        Do("click StartPnl", "click MenuTile40");
        string settings = Look("SettingPnl");
        Assert.Contains("LangEn: (on)", settings);
        Assert.Contains("BgmSlider: 0.3/1", settings);
        Assert.Contains("SfxSlider: 0.8/1", settings);
        Assert.Contains("Label0=\"Grasland - Easy\"", Look("MainMenu"));
        Do("click QuitBtn");
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void Job09_FloorHasItsTilesMessageHowToAndBossWarnings()
    {
        Do("click StartPnl", "click MenuTile8", "click EnterBtn");
        string floor = Look();
        Assert.Contains("HowToJa: [howtoja]", floor);
        Assert.Contains("seen FloorMsg: \"草原 - 初级 1F\"", floor);
        // Each tile gets its own line in the view, so 49 lines start with Tile, one for each tile
        // of the 7 by 7 grid.
        string[] tiles = floor.Split('\n').Where(l => l.TrimStart().StartsWith("Tile")).ToArray();
        Assert.Equal(49, tiles.Length);
        Assert.InRange(tiles.Count(l => l.Contains("[ground4]") || l.Contains("[ground8]")), 1, 48);
        // The drawn grass must match the grass in tileAttrs tile for tile.
        Assert.Equal(Dngn.tileAttrs.Count(t => t.HasGrass), tiles.Count(l => l.Contains("[grass")));
        Assert.Equal(1, Dngn.tileAttrs.Count(t => t.HasStair));
        Assert.Contains(Dngn.tileAttrs, t => t.EnemyIsAlive);
        // Floor 4 plus the stair leads to the next floor, which gets the mid-boss warning and the
        // mid-boss enemy.
        Dngn.crntFloorNum = 4;
        Do("click HowToJaCloseBtn", Stair());
        Assert.Contains("seen AlartMsg: \"Mid Boss Warning!!\"", Look());
        Assert.Equal("影鸟", Dngn.tileAttrs.Single(t => t.EnemyIsMidBoss).getEnemy().enemyName);
    }

    [Fact]
    public void Job10_TapOnGrassCutsTheConnectedPatchAndCountsACombo()
    {
        Run();
        // Grass of kind 1 lies on tiles 0 to 4 and on 6, and kind 2 on tile 5, all in the top row.
        for (int i = 0; i < 49; i++) Lay(i, 0, i < 5 || i == 6 ? 1 : i == 5 ? 2 : 0);
        // Tapping 2 cuts the connected kind-1 patch 0 to 4, five tiles and a 5 combo; tile 5 is
        // another kind, so the cut stops there, and tile 6 is never reached.
        Do("click Tile2");
        string seen = Look();
        Assert.Contains("GrassTMP: \"5[asset73]\"", seen);
        Assert.Contains("seen ComboMsg: \"5连\"", seen);
        Assert.Contains("seen popup: \"草啊!!\" x5", seen);
        // The drawn name is one below grs: grs 2 on tile 5 shows grass1 and grs 1 on tile 6 shows
        // grass0, so both tiles keep their grass.
        Assert.Contains("[grass1]", Look("Tile5"));
        Assert.Contains("[grass0]", Look("Tile6"));
    }

    [Fact]
    public void Job11_TapOnEnemyHitsItAndTheRangeStrikesBackAndKillsCount()
    {
        Run();
        Calm();
        // Evasion and critical rate are set to 0 so that the counter-blow lands and the damage is
        // not made critical.
        Player.eva = Player.criRate = 0;
        var weapon = new ItemAttr();
        weapon.setEqp(EqpData.Instance.GetRow("Weapon2"));
        weapon.addMod(ModType.xPlant);
        weapon.addMod(ModType.Hit);
        Player.addItemToInv(weapon);
        Player.eqpItem(weapon);
        EnemyAttr mouse = Lay(24, enm: Enemy("enemy1")).getEnemy();
        // The mouse gets 999 hp so that it lives to strike back, and the damage popup can be read
        // as 999 minus its hp.
        mouse.mhp = mouse.chp = 999;
        // Tiles 17 and 31 sit directly above and below 24 on the 7-wide grid, so the enemies there
        // are hit through the weapon's range and not by the tap.
        Lay(17, enm: Enemy("enemy0"));
        EnemyAttr midBoss = Lay(31, enm: Enemy("elite2")).getEnemy();
        midBoss.enmType = EnemyType.MidBoss;
        midBoss.chp = 1;
        Do("click Tile24", "wait 1");
        string seen = Look();
        Assert.Contains("seen popup: \"Effective x1.5", seen);
        Assert.Contains("seen popup: \"" + (999 - mouse.chp) + "\"", seen);
        Assert.Contains("老鼠对你造成", seen);
        Assert.Contains("打败了绿草史莱姆", seen);
        Assert.Contains("获得1点经验值", seen);
        Assert.DoesNotContain("enemy", Look("Tile17"));
        Assert.Contains("[exit0]", Look("Tile31"));
        // The slime counts in enemyTotal and the mid-boss in eliteTotal, one each; the mid-boss
        // leaves exit0 on its tile.
        Assert.Equal((1, 1), (Dngn.enemyTotal, Dngn.eliteTotal));
    }

    [Fact]
    public void Job12_TapOnItemPicksItUpUnlessTheInventoryIsFull()
    {
        Run();
        Calm();
        Lay(24, obj: Item("food4", false));
        Do("click Tile24");
        Assert.Contains("[asset69]", Look("InvBtn0"));
        Assert.Contains("ItemInfoTMP: \"肉 : 饱腹度回复90。\"", Look());
        Assert.Contains("肉拾取获得", Look("Log"));
        // Seven weeds after the meat fill the eight slots, so the second meat cannot be picked up.
        for (int i = 1; i < 8; i++) Item("weed0");
        Lay(24, obj: Item("food4", false));
        string turn = Look("TurnTMP");
        Do("click Tile24");
        Assert.Contains("AlartMsg: \"Full Inventory\"", Look());
        // A refused pickup takes no turn, and the meat stays on the tile.
        Assert.Equal(turn, Look("TurnTMP"));
        Assert.Contains("[asset69]", Look("Tile24"));
    }

    [Fact]
    public void Job13_StairDoorAndABossPortalLeadOnSavingTheRun()
    {
        Run();
        Dngn.useSeed = true;                                  // the next floor has a door on the stair's tile
        int stair;
        while ((stair = Array.IndexOf(Dngn.getStage(), GroundType.door)) < 0) Dngn.dngnSeed1++;
        Lay(stair, (int)GroundType.stair);
        Do("click Tile" + stair);
        Assert.Contains("FloorTMP: \"2F\"", Look());
        // The stair saves the new floor number to temp01, and crntDoorNum is 0 on a main floor.
        Assert.Equal((2, 0), (ES2.Load<int>("temp01?tag=crntFloorNum"), Dngn.crntDoorNum));
        int door = Dngn.tileAttrs.FindIndex(t => t.HasGround && !t.HasStair);
        // The door goes on the first ground tile that has no stair; taking it enters side floor 1
        // and saves that too.
        Lay(door, (int)GroundType.door);
        Do("click Tile" + door);
        Assert.Contains("seen FloorMsg: \"草原 - 初级 2F - Side1\"", Look());
        Assert.Equal(1, ES2.Load<int>("temp01?tag=crntDoorNum"));
        int portal = Dngn.tileAttrs.FindIndex(t => t.HasGround && !t.HasStair);
        EnemyAttr boss = Lay(portal, enm: Enemy("boss0")).getEnemy();
        boss.enmType = EnemyType.Boss;
        boss.chp = 1;
        Player.hit = 2;
        // The first tap kills the 1-hp boss and leaves the exit2 portal; the second tap, with the
        // wait, enters it and ends the run.
        Do("click Tile" + portal);
        Assert.Contains("[exit2]", Look("Tile" + portal));
        Do("click Tile" + portal, "wait 1");
        string result = Look();
        Assert.Contains("seen AlartMsg: \"草原 - 中级解锁了\"", result);
        Assert.Contains("抵达的层数  2/10", result);
        // A finished run unlocks the next dungeon, shows 2 of 10 floors reached and deletes
        // temp01.
        Assert.False(ES2.Exists("temp01"));
    }

    [Fact]
    public void Job14_EveryActionIsATurnEnemiesCountDownAndHpZeroEndsTheRun()
    {
        Run();
        Calm();
        Player.eva = 0;
        EnemyAttr mouse = Lay(24, enm: Enemy("enemy1")).getEnemy();
        // With a wait of 2, one turn brings it to 1 and shows !!; the next turn it strikes.
        mouse.cWaitTime = 2;
        Lay(0, grs: 1);
        // Cutting grass is an action, so it counts as a turn.
        Do("click Tile0");
        Assert.Contains("TurnTMP: \"1[asset5]\"", Look());
        Assert.Contains("URTMP=\"!!\"", Look("Tile24"));
        Do("click WaitBtn");
        Assert.Contains("老鼠对你造成", Look("Log"));
        // At 1 hp the next blow ends the run, and the result follows after the wait.
        Player.chp = 1;
        mouse.cWaitTime = 1;
        Do("click WaitBtn", "wait 1");
        string end = Look();
        Assert.Contains("NewLogTMP=\"力竭倒地\"", end);
        Assert.Contains("ResultTMP=\"打倒的敌人数", end);
    }

    [Fact]
    public void Job14_BlowsAfterDeathGiveNoSecondResult()
    {
        Run();
        Calm();
        Player.eva = 0;
        Player.chp = 1;
        Lay(24, enm: Enemy("enemy1")).getEnemy().cWaitTime = 1;
        // Two enemies strike in the same turn against 1 hp, yet playTime of 1 shows the run ended
        // only once.
        Lay(31, enm: Enemy("enemy1")).getEnemy().cWaitTime = 1;
        Do("click WaitBtn", "wait 1");
        Assert.Equal(1, Player.playTime);
    }

    [Fact]
    public void Job15_WaitButtonTapWaitsOneTurnAndHoldingRepeats()
    {
        Run();
        Calm();
        Do("click WaitBtn");
        Assert.Contains("NewLogTMP=\"待机了1回合。\"", Look("Log"));
        Assert.Equal(1, Dngn.turnNum);
        // A two-second press keeps waiting, more than 10 turns, and logs the count once for the
        // whole hold.
        Do("press WaitBtn 2");
        int held = Dngn.turnNum - 1;
        Assert.True(held > 10, "held waits: " + held);
        Assert.Contains("\"" + held + "回合待机了。\"", Look("Log"));
        Assert.Contains("TurnTMP: \"" + Dngn.turnNum + "[asset5]\"", Look());
    }

    [Fact]
    public void Job16_ExpFromAKillRaisesLevelsAndStats()
    {
        Run();
        Calm();
        EnemyAttr slime = Lay(24, enm: Enemy("enemy0")).getEnemy();
        slime.chp = 1;
        // 35 exp: 10 reach level 2 and 20 more reach level 3, 5 carry over; attack 6 becomes 8 and
        // max hp 43 + 2 × 3 = 49.
        slime.exp = 35;
        Player.hit = 2;
        string before = Look("PlayerInfo");
        Do("click Tile24");
        string after = Look();
        Assert.Contains("LvTMP: \"Lv 1\"", before);
        Assert.Contains("AtkTMP: \"6\"", before);
        Assert.Contains("seen AlartMsg: \"Level up\"", after);
        Assert.Contains("LvTMP: \"Lv 3\"", after);
        Assert.Contains("AtkTMP: \"8\"", after);
        Assert.Contains("/49\"", Look("HpTMP"));
    }
}
