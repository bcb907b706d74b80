// The rules jobs 1-16 rest on: damage, range patterns and grass patches, floor generation,
// levels, hunger and death, score and reward, stone spending and hero costs, the wait button's hold.
using System.Collections.Generic;
using System.Linq;
using Google2u;
using Xunit;

public class RulesRunTests : GameTest
{
    /// <summary>
    /// Builds an attack with the given damage, true-damage flag and mods.
    /// </summary>
    static AtkAttr Atk(int dmg, bool trueDmg, params ModType[] mods)
    {
        var aa = new AtkAttr();
        aa.setDmg(dmg, trueDmg);
        aa.setMod(mods.ToList());
        return aa;
    }

    [Fact]
    public void RuleCalcDmgIsTwiceAtkLessDefWithinOneAndTheCap()
    {
        // 1 is the floor even when defence far exceeds attack, and maxDmgNum is the cap.
        Assert.Equal(1, GameMgr.calcDmg(1, 100));
        Assert.Equal(GameMgr.maxDmgNum, GameMgr.calcDmg(99999, 0));
        // Atk 10 and def 4 give 2 × 10 - 4 = 16, varied to 14 through 18; it is sampled 50 times
        // because the result is random.
        for (int i = 0; i < 50; i++) Assert.InRange(GameMgr.calcDmg(10, 4), 14, 18);
    }

    [Fact]
    public void RuleFamilyModIsEffectiveAndBeatsACriticalTrueDamageSkipsDefence()
    {
        EnemyAttr turtle = Enemy("enemy14"); // Plant and Reptile
        int hp = turtle.chp;
        AtkAttr one = turtle.takeDmg(Atk(7, true, ModType.xPlant));
        // 7 true damage × 1.5 is 10.5, and the turtle loses 11.
        Assert.True(one.wasEffective);
        Assert.Equal(1.5f, one.effectiveRate);
        Assert.Equal(11, hp - turtle.chp);
        hp = turtle.chp;
        // Three family mods give a rate of 2, not 1.5 multiplied again: 7 × 2 = 14.
        AtkAttr two = turtle.takeDmg(Atk(7, true, ModType.xPlant, ModType.xReptile, ModType.xEvil));
        Assert.Equal(2f, two.effectiveRate);
        Assert.Equal(14, hp - turtle.chp);
        hp = turtle.chp;
        AtkAttr crit = Atk(7, true);
        crit.isCritical = true;
        turtle.takeDmg(crit);
        // A critical alone also takes 7 to 11.
        Assert.Equal(11, hp - turtle.chp);
        hp = turtle.chp;
        AtkAttr both = Atk(7, true, ModType.xPlant);
        both.isCritical = true;
        turtle.takeDmg(both);
        // A critical together with an effective hit still gives 11, so the two do not multiply.
        Assert.Equal(11, hp - turtle.chp);
        hp = turtle.chp;
        AtkAttr withDef = turtle.takeDmg(Atk(20, false)); // 2*20 - def, +-11%
        Assert.Equal(withDef.dmg, hp - turtle.chp);
        Assert.InRange(withDef.dmg, (int)((40 - turtle.def) * 0.89f), (int)((40 - turtle.def) * 1.11f) + 1);
        turtle.takeDmg(Atk(999, true));
        // An overkill brings chp to 0, not below.
        Assert.Equal(0, turtle.chp);
    }

    [Fact]
    public void RuleTileDamageStopsAtGrassFindsNoEnemyOrMisses()
    {
        var tile = new TileAttr();
        EnemyAttr turtle = Enemy("enemy14");
        // The tile is laid with grass 1 on it, so the first attack stops at the grass and the
        // turtle keeps full hp.
        tile.setTile(0, null, turtle, 1);
        AtkAttr grass = Atk(5, true);
        // A hitRate of 2 makes every hit land and a hitRate of 0 makes every hit miss, so these
        // checks do not depend on chance.
        grass.hitRate = 2;
        Assert.True(tile.giveDmgToEnemy(grass).wasGrass);
        Assert.Equal(turtle.mhp, turtle.chp);
        tile.grs = 0;
        AtkAttr miss = Atk(5, true);
        miss.hitRate = 0;
        AtkAttr missed = tile.giveDmgToEnemy(miss);
        Assert.True(missed.wasMissed);
        Assert.False(missed.wasHit);
        Assert.Equal(turtle.mhp, turtle.chp);
        AtkAttr hit = Atk(5, true);
        hit.hitRate = 2;
        // Critical rate 0, so the true damage lands as exactly 5.
        hit.criRate = 0;
        Assert.True(tile.giveDmgToEnemy(hit).wasHit);
        Assert.Equal(turtle.mhp - 5, turtle.chp);
        tile.removeEnemy();
        // With the enemy removed the attack finds no enemy and is neither a hit nor a miss.
        AtkAttr none = tile.giveDmgToEnemy(Atk(5, true));
        Assert.True(none.hasNoEnemy);
        Assert.False(none.wasHit || none.wasMissed);
    }

    [Theory]
    [InlineData(0, true, new[] { 0, 7, 1, 8 })]
    [InlineData(48, true, new[] { 48, 41, 47, 40 })]
    [InlineData(3, false, new[] { 10, 4, 2, 9, 11 })]
    [InlineData(13, false, new[] { 6, 20, 12, 5, 19 })]
    public void RuleRangePatternKeepsInsideTheGridAtCornersAndEdges(int tile, bool withCenter, int[] expected)
    {
        Run();
        // Assert.Equal compares the lists in order, so the order in which the range is returned is
        // fixed too; tile 13 ends row one, so 14, which starts the next row, is left out.
        Assert.Equal(expected, Dngn.getTileIDListByRange(tile, true, true, true, withCenter));
    }

    [Fact]
    public void RuleConnectedGrassIsCutAcrossThePatchOnlyOfItsKindAndNotOverTheRowEnd()
    {
        Run();
        for (int i = 0; i < 49; i++) Lay(i);
        // 6, 12 and 19 touch 13 straight or across a corner, while 14 sits after 13 in number but
        // on the next row.
        foreach (int i in new[] { 6, 12, 13, 19, 14 }) Dngn.tileAttrs[i].grs = 1; // 14 starts the next row
        Dngn.tileAttrs[11].grs = 2;
        int grass = Player.cGrassNum;
        // Four tiles are cut and the grass count rises by four; 14 stays, being over the row end,
        // and 11 stays, being grass of kind 2.
        Assert.Equal(4, Dngn.cutConnectedGrass(13));
        Assert.Equal(grass + 4, Player.cGrassNum);
        Assert.All(new[] { 6, 12, 13, 19 }, i => Assert.Equal(0, Dngn.tileAttrs[i].grs));
        Assert.Equal(1, Dngn.tileAttrs[14].grs);
        Assert.Equal(2, Dngn.tileAttrs[11].grs);
    }

    [Fact]
    public void RuleFloorHasOneStairAboutSixWaterTilesAndTheSeedRepeatsIt()
    {
        Run();
        var water = new List<int>();
        for (int n = 0; n < 40; n++) {
            GroundType[] g = Dngn.getStage();
            Assert.Single(g, x => x == GroundType.stair);
            Assert.True(g.Count(x => x == GroundType.door) <= 1);
            water.Add(g.Count(x => x == GroundType.water));
        }
        // Water averages 9 to 16 percent of the 49 tiles over 40 stages, about 4.4 to 7.8 tiles.
        Assert.InRange(water.Average() / 49, 0.09, 0.16);
        Dngn.useSeed = true;
        // With useSeed two stages built one after the other are equal.
        Assert.Equal(Dngn.getStage(), Dngn.getStage());
    }

    [Fact]
    public void RuleBossFloorPutsTheBossWhereTheStairWas()
    {
        Run();
        Dngn.useSeed = true;
        // The floor before the boss floor is set up to find where its stair lies, and floor 10
        // then puts the boss there, with no stair or door left.
        Dngn.updateCrntFloorData(0, 9);
        int stair = System.Array.IndexOf(Dngn.getStage(), GroundType.stair);
        Dngn.crntFloorNum = 10;
        Dngn.setTilePnl();
        Assert.True(Dngn.tileAttrs[stair].EnemyIsBoss);
        Assert.True(Dngn.tileAttrs[stair].HasGround);
        Assert.DoesNotContain(Dngn.tileAttrs, t => t.HasStair || t.HasDoor);
        Assert.Equal(EnemyData.Instance.GetRow("boss0")._name[0], Dngn.tileAttrs[stair].getEnemy().enemyName);
        // The warning shows once a wait lets the turn run.
        Do("wait 0");
        Assert.Contains("seen AlartMsg: \"Boss Warning!!\"", Look());
    }

    [Fact]
    public void RuleSideFloorIsRingedWithWater()
    {
        Run();
        Dngn.crntDoorNum = 2;
        for (int n = 0; n < 5; n++) {
            GroundType[] g = Dngn.getStage();
            for (int i = 0; i < 49; i++)
                if (i < 7 || i >= 42 || i % 7 == 0 || i % 7 == 6) Assert.Equal(GroundType.water, g[i]);
            Assert.Single(g, x => x == GroundType.stair);
        }
    }

    [Fact]
    public void RuleLevelsNeedTenTwentyFortySeventyAndCarryTheRest()
    {
        Run();
        Player.addExp(9);
        Assert.Equal(1, Player.crntLv);
        Player.addExp(1);
        Assert.Equal((2, 0, 20), (Player.crntLv, Player.crntExp, Player.nextExp));
        // 135 more exp cross 20, 40 and 70 to reach level 5 with 5 left, and level 6 then needs
        // 110.
        Player.addExp(20 + 40 + 70 + 5);
        Assert.Equal((5, 5, 110), (Player.crntLv, Player.crntExp, Player.nextExp));
        Assert.Equal(5 + 5, Player.getPlayerAtk());
        // At level 5 attack is 5 + 5 and max hp is 40 + 5 × 3 = 55.
        Assert.Equal(40 + 5 * 3, Player.MHP);
        Player.continuePlayerStats();
        // continuePlayerStats keeps the level, exp and next level's need unchanged.
        Assert.Equal((5, 5, 110), (Player.crntLv, Player.crntExp, Player.nextExp));
    }

    [Fact]
    public void RuleHungerFallsEveryFourTurnsHealingThenStarvationHurtsToTheResult()
    {
        Run();
        Player.chp = 30;
        for (int i = 0; i < 3; i++) Player.nextTurn();
        Assert.Equal((100, 30), (Player.cHunger, Player.chp));
        Player.nextTurn();
        // Every fourth turn hunger drops by 1 and hp rises by 1.
        Assert.Equal((99, 31), (Player.cHunger, Player.chp));
        Player.cHunger = 0;
        for (int i = 0; i < 8; i++) Player.nextTurn();
        // At 0 hunger the same fourth turns cost 1 hp instead: 31 to 29 over 8 turns.
        Assert.Equal((0, 29), (Player.cHunger, Player.chp));
        Player.chp = 1;
        for (int i = 0; i < 4; i++) Player.nextTurn();
        Assert.False(Player.IsAlive);
        Do("wait 1");
        Assert.Contains("ResultTMP=\"打倒的敌人数", Look());
        Assert.Contains("NewLogTMP=\"力竭倒地\"", Look("Log"));
        Player.nextTurn();
        // A turn after death leaves hp at 0 and not below.
        Assert.Equal(0, Player.chp);
    }

    [Fact]
    public void RuleScoreCountsKillsGrassAndFloorsAndOnlyABonusAboveOneMultiplies()
    {
        Run();
        Dngn.enemyTotal = 10;
        Dngn.eliteTotal = 2;
        Dngn.bossTotal = 1;
        Player.cGrassNum = 5;
        int stones = Player.stoneNum[0];
        // The same totals give 68 at floor 3 and 53 at floor 1; a bonus of 1.5 makes 102, and 0.5
        // leaves 68, so only a bonus above 1 counts.
        foreach (var (floor, bonus, score) in new[] { (3, 1f, 68), (3, 1.5f, 102), (1, 1f, 53), (3, 0.5f, 68) }) {
            Dngn.crntFloorNum = floor;
            Dngn.scoreBonus = bonus;
            Mgr<ViewMgr>().showResultPnl();
            Do("wait 1");
            string result = Look("ResultPnl");
            Assert.Contains("ScoreTMP=\"Score / " + score + "\"", result);
            // The reward is score / 5 in integer division, and it is added again each time the
            // panel is shown: 13, 20, 10 and 13 stones.
            Assert.Contains("RewardTMP=\"[asset267]" + score / 5 + "\"", result);
            Assert.Equal(bonus > 1, result.Contains("难度奖励  1.5"));
            Assert.Equal(stones += score / 5, Player.stoneNum[0]);
        }
    }

    [Fact]
    public void RuleStonesArePaidFirstAndRefusedWhenShort()
    {
        Do("click StartPnl");
        Player.addFreeStone(10);
        Player.addPaidStone(3);
        Assert.Contains("[asset267]10 [3]", Look("StoneTMP"));
        // Index 1 is paid and is spent first: 5 takes the 3 paid and 2 free, leaving [8, 0].
        Assert.True(Player.cnsmStone(5));
        Assert.Equal(new[] { 8, 0 }, Player.stoneNum);
        // 9 is more than the 8 held, so nothing is spent.
        Assert.False(Player.cnsmStone(9));
        Assert.Equal(new[] { 8, 0 }, Player.stoneNum);
        Player.addPaidStone(10);
        Assert.True(Player.cnsmStone(4));
        Assert.Equal(new[] { 8, 6 }, Player.stoneNum);
        // 14 takes the 6 paid and the 8 free, leaving [0, 0].
        Assert.True(Player.cnsmStone(14));
        Assert.Equal(new[] { 0, 0 }, Player.stoneNum);
        Assert.Contains("StoneTMP: \"[asset267]0\"", Look("MainMenu"));
    }

    [Theory]
    [InlineData(1, 500)]
    [InlineData(4, 3000)]
    [InlineData(7, 6000)]
    public void RuleHeroUnlockCostsItsPriceExactly(int hero, int cost)
    {
        // One stone short is refused; one more stone makes the exact price, which leaves nothing.
        Player.addFreeStone(cost - 1);
        Do("click StartPnl", "click MenuTile36", "click ShopBtn" + hero);
        Assert.False(Player.charIsUnlocked(hero));
        Player.addFreeStone(1);
        Do("click ShopBtn" + hero);
        Assert.True(Player.charIsUnlocked(hero));
        Assert.Equal(0, Player.stoneNum.Sum());
        Assert.Contains("已获得", Look("ShopBtn" + hero));
    }

    [Fact]
    public void RuleWaitPressShorterThanTheHoldIsOneTurnAndAnAttackStopsAHold()
    {
        Run();
        Calm();
        Player.eva = 0;
        // A press of 0.5 seconds counts as a tap, one turn.
        Do("press WaitBtn 0.5");
        Assert.Equal(1, Dngn.turnNum);
        EnemyAttr mouse = Lay(24, enm: Enemy("enemy1")).getEnemy();
        mouse.cWaitTime = 5;
        // The 3-second hold stops at the enemy's attack after 5 turns, so the turn number is 6 and
        // the log shows 5 waits.
        Do("press WaitBtn 3");
        Assert.Equal(1 + 5, Dngn.turnNum);
        Assert.Contains("老鼠对你造成", Look("Log"));
        Assert.Contains("5回合待机了。", Look("Log"));
    }
}
